/*
 * Shows one shop recipe's icon, name, cost and reward, and shows or hides its lock, buy and
 * reward-buy objects through its setters. BuyReceipt passes id and the reward flag back to
 * shop.BuyReceipt.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// id is set by ShopManager.Awake as this recipe's index in receipts.
/// </summary>
public class ReceiptSlot : MonoBehaviour {
  public int id;
  [SerializeField] private ShopManager shop;
  [SerializeField] private Image receiptIcon;
  [SerializeField] private Text nameText;
  [SerializeField] private Text costText;
  [SerializeField] private Text rewardText;
  [SerializeField] private Text unlockText;
  [SerializeField] private GameObject lockObj;
  [SerializeField] private GameObject buyButton;
  [SerializeField] private GameObject buyWithRewardButton;

  /// <summary>
  /// Replaces any shop set in the Inspector, so the slot reports to whichever ShopManager
  /// initialized it.
  /// </summary>
  public void Initialize(ShopManager _shop, Sprite icon, string _name, int cost, int reward) {
    shop = _shop;
    receiptIcon.sprite = icon;
    nameText.text = _name;
    costText.text = cost.ToString();
    rewardText.text = reward.ToString();
  }

  /// <summary>
  /// Overwrites the number that Initialize wrote.
  /// </summary>
  public void ShowCost(string text) {
    costText.text = text;
  }

  public void ShowUnlockText(string text) {
    unlockText.text = text;
  }

  public void LockObj(bool On) {
    lockObj.SetActive(On);
  }

  public void BuyButton(bool On) {
    buyButton.SetActive(On);
  }

  public void RewardButton(bool On) {
    buyWithRewardButton.SetActive(On);
  }

  public void BuyReceipt(bool reward = false) {
    shop.BuyReceipt(id, reward);
  }
}
