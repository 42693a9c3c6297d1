/*
 * One skin entry in the shop, created and given its id by ShopManager in Awake and filled by
 * Initialize in LoadPrefs. Its buttons forward to ShopManager by that id, and ShopManager toggles
 * which of the buy, select and reward buttons are visible.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinSlot : MonoBehaviour {
  public int id;
  [SerializeField] private ShopManager shop;
  [SerializeField] private Image skinIcon;
  [SerializeField] private Text nameText;
  [SerializeField] private Text costText;
  [SerializeField] private GameObject buyButton;
  [SerializeField] private GameObject selectButton;
  [SerializeField] private GameObject buyWithRewardButton;

  public void Initialize(ShopManager _shop, Sprite icon, string _name, int cost) {
    shop = _shop;
    skinIcon.sprite = icon;
    nameText.text = _name;
    costText.text = cost.ToString();
  }

  public void BuyButton(bool On) {
    buyButton.SetActive(On);
  }

  public void SelectButton(bool On) {
    selectButton.SetActive(On);
  }

  public void RewardButton(bool On) {
    buyWithRewardButton.SetActive(On);
  }


  /// <summary>
  /// Passes the reward flag to ShopManager, which skips the money check when it is set, and logs
  /// the free-skin event only for the reward path.
  /// </summary>
  public void BuyItem(bool reward = false) {
    shop.BuyItem(id, reward);
    if (reward) {
      FlurryEvents.Instance.StringEvent("Reward Free Skin Earned");
    }
  }

  public void ButtonRewardClick() {
    FlurryEvents.Instance.StringEvent("Tap Reward Free Skin");
  }

  public void SelectItem() {
    shop.SelectItem(id);
  }
}
