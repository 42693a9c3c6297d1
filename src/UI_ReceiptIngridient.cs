/*
 * Draws one recipe ingredient with its sprite from ItemsDB, plus an instrument badge shown only
 * when an instrument name is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ReceiptIngridient : MonoBehaviour {
  [SerializeField] private Image icon;
  [SerializeField] private Image instrumentIcon;
  [SerializeField] private GameObject instrumentBack;

  public void Initialize(string _name, string _instrumentName) {
    icon.sprite = ItemsDB.Instance.GetIngridientSprite(_name);
    icon.preserveAspect = true;
    // An empty instrument name hides the badge background instead of loading a sprite.
    if (_instrumentName != string.Empty) {
      instrumentBack.SetActive(true);
      instrumentIcon.sprite = ItemsDB.Instance.GetIngridientSprite(_instrumentName);
      instrumentIcon.preserveAspect = true;
    }
    else {
      instrumentBack.SetActive(false);
    }
  }
}
