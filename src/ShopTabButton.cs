/*
 * Tab button that keeps the index and ShopTopPanelSwitcher set by Initialize, and asks that
 * switcher to show its panel when used.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTabButton : MonoBehaviour {
  private int id;
  private ShopTopPanelSwitcher myTabPanel;
  [SerializeField] private Image buttonImage;

  // Use this for initialization
  public void Initialize(int newId, ShopTopPanelSwitcher tab) {
    id = newId;
    myTabPanel = tab;
  }

  public void SetImage(Sprite sprite) {
    buttonImage.sprite = sprite;
  }

  public void UseButton() {
    myTabPanel.SelectPanel(id);
  }
}
