/*
 * Displays one upgrade bar for ShopManager. Initialize stores the name, description and suffix
 * once, and SetSlot is called on each refresh to redraw the text, price and level segments.
 */
using UnityEngine;
using UnityEngine.UI;


public class UpgradeSlot : MonoBehaviour {
  public Text upgradeName;

  public Text upgradeDescriptionText;
  public string upgradeDescription;
  public string parameterPrefix;

  public GameObject upgradeButton;
  public Text costText;
  public GameObject moneySymbol;

  public Image[] segments;

  public Sprite activeSegment;
  public Sprite notActiveSegment;


  public void Initialize(string _name, string _description, string _parameterPrefix) {
    parameterPrefix = _parameterPrefix;
    upgradeName.text = _name;
    upgradeDescription = _description;
  }

  public void SetSlot(int lvl, int newCost, int parameter) {
    // Text is description, value and suffix joined; for example, "Speed +", 3 and "s" give "Speed
    // +3s".
    upgradeDescriptionText.text = upgradeDescription + parameter + parameterPrefix;
    costText.text = newCost.ToString();
    // A cost of 0, which GetPrice returns at the last level, hides the price and coin symbol.
    costText.gameObject.SetActive(newCost > 0);
    moneySymbol.gameObject.SetActive(newCost > 0);
    SetSegmentsActive(lvl);
  }

  /// <summary>
  /// Lights the first counts segments; with 10 segments and level 3, segments 0 to 2 are active and
  /// the rest are not.
  /// </summary>
  void SetSegmentsActive(int counts) {
    for (int i = 0; i < segments.Length; i++) {
      if (i < counts) {
        segments[i].sprite = activeSegment;
      }
      else {
        segments[i].sprite = notActiveSegment;
      }
    }
  }
}
