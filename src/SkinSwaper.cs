/*
 * On awake, it activates only the skin whose index matches the saved "selectedItem" preference
 * (default 0) and hides the rest.
 */
using UnityEngine;

public class SkinSwaper : MonoBehaviour {

    [SerializeField]
    GameObject[] skins;

	void Awake () {
        int selectedItemIndex = PlayerPrefs.GetInt("selectedItem",0);
        for (int i = 0; i < skins.Length;i++)
        {
            skins[i].SetActive(i == selectedItemIndex);
        }
	}
}
