/*
 * Tabbed shop header in which each Tab pairs a button with the objects it shows. Awake wires every
 * button to this switcher, hides disabled tabs and opens the first enabled one.
 */
using UnityEngine;

public class ShopTopPanelSwitcher : MonoBehaviour {
  [System.Serializable]
  public struct Tab {
    public ShopTabButton button;
    public GameObject[] TabGameObjects;
    public bool isEnabled;
  }

  [SerializeField] private Tab[] tabs;
  public Sprite activatedImage;
  public Sprite notActivatedImage;

  private void Awake() {
    Initialize();
    SelectPanel(FirstActivePanel());
  }

  private int FirstActivePanel() {
    for (var i = 0; i < tabs.Length; i++) {
      if (tabs[i].isEnabled)
        return i;
    }

    // With no enabled tab, tab 0 is still selected.
    return 0;
  }

  private void Initialize() {
    for (int i = 0; i < tabs.Length; i++) {
      tabs[i].button.Initialize(i, this);
      tabs[i].button.gameObject.SetActive(tabs[i].isEnabled);
    }
  }

  /// <summary>
  /// Highlights the chosen tab's button and activates only its objects, deactivating those of every
  /// other tab.
  /// </summary>
  public void SelectPanel(int id) {
    for (int i = 0; i < tabs.Length; i++) {
      tabs[i].button.SetImage(id == i ? activatedImage : notActivatedImage);
      for (int j = 0; j < tabs[i].TabGameObjects.Length; j++) {
        tabs[i].TabGameObjects[j].SetActive(i == id);
      }
    }
  }
}
