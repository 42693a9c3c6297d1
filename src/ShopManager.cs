/*
 * Runs the shop for skins, recipes and upgrades. Awake builds UI slots from prefabs and overwrites
 * prices from BalanceLoader tables, and Start restores ownership, selection and levels from
 * PlayerPrefs. Each successful purchase or selection then saves to PlayerPrefs and calls
 * RefreshGallery to redraw buttons, lock states and upgrade bars. Slots call back into BuyItem,
 * BuyReceipt, SelectItem and UpgradeLevelUp by the index assigned in Awake. Purchases check and
 * spend money through GameManager and log through FlurryEvents, and the UI_States found in Awake
 * handles leaving the shop.
 */
using FyberPlugin;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {
  [System.Serializable]
  public struct Receipts {
    public string work_name;
    public string nameInShop;
    public Sprite receiptSprite;
    public int cost;
    public int rewardForCook;
    public ReceiptSlot slot;
    public bool buyWithAd;
    public bool isLockedAtStart;
    public int lockById;
    public bool isBought;
    public bool isLockedNow;
  }

  [System.Serializable]
  public struct Skin {
    public string nameInShop;
    public string balanceTableName;
    public Sprite skinSprite;
    public int price;
    public bool isBought;
    public bool buyWithAd;
    public SkinSlot slot;
  }

  [System.Serializable]
  public struct UpgradeBars {
    public string name;
    public string description;
    public string parameterPrefix;
    public int curLvl;
    public int minLvl;
    public UpgradeSlot slot;
    public int[] upgradePrices;
    public int[] parameters;

    /// <summary>
    /// Returns the price of the next level, or 0 once curLvl is the last index. For example, with
    /// five prices curLvl 3 gives upgradePrices[4] and curLvl 4 gives 0, which UpgradeSlot.SetSlot
    /// treats as hiding the cost.
    /// </summary>
    public int GetPrice() {
      if (curLvl + 1 < upgradePrices.Length) {
        return upgradePrices[curLvl + 1];
      }

      return 0;
    }
  }

  [SerializeField] private GameObject skinSlot;
  [SerializeField] private GameObject receipeSlot;
  [SerializeField] private RectTransform skinPanel;
  [SerializeField] private RectTransform recipePanel;
  [SerializeField] public Receipts[] receipts;
  [SerializeField] public UpgradeBars[] upgradeBars;
  [SerializeField] public Skin[] skins;
  /// <summary>
  /// Gallery position stepped by NextItem and PreviousItem, kept within 0 to maxItems - 1.
  /// </summary>
  [SerializeField] private int currentViewedItem;
  /// <summary>
  /// Index of the equipped skin, loaded from and saved to the selectedItem key.
  /// </summary>
  private int currentSelectedSkin;
  /// <summary>
  /// Highest level an upgrade can be bought up to; RefreshGallery hides the upgrade button once
  /// curLvl reaches it.
  /// </summary>
  [SerializeField] private int maximumUpgradeLvl = 10;

  [SerializeField] private int maxItems = 6;

  /// <summary>
  /// Found in Awake on a MenuManager or UI_Game object; stays null if neither exists, and CloseShop
  /// and ToModeSelect rely on it.
  /// </summary>
  private UI_States uiStates;
  [SerializeField] private GameObject NoMoneyPanel;

  private void Awake() {
    for (int i = 0; i < receipts.Length; i++) {
      // Each recipe gets its own slot instance under recipePanel. Values absent from
      // BalanceLoader.data keep their serialized values.
      var obj = Instantiate(receipeSlot, recipePanel, false);
      receipts[i].slot = obj.GetComponent<ReceiptSlot>();

      BalanceLoader.ItemData shopItemData;
      if (BalanceLoader.data.TryGetValue(receipts[i].work_name, out shopItemData)) {
        receipts[i].nameInShop = shopItemData.officialName;
        receipts[i].cost = shopItemData.costInShop;
        receipts[i].rewardForCook = shopItemData.reward;
        Debug.Log(receipts[i].slot.id);
      }


      // The slot index lets the slot's button calls map back to this array entry.
      receipts[i].slot.id = i;
    }

    // Upgrade bar 0 takes its prices and values from the stars columns and bar 1 from the time
    // bonus columns, both looked up by level index. Levels missing from BalanceLoader.upgrades
    // keep their serialized values, and at least two bars must exist.
    for (int i = 0; i < upgradeBars[0].upgradePrices.Length; i++) {
      BalanceLoader.Upgrade upgr;
      if (BalanceLoader.upgrades.TryGetValue(i, out upgr)) {
        upgradeBars[0].upgradePrices[i] = upgr.starsCost;
        upgradeBars[0].parameters[i] = upgr.starsBonus;
      }
    }

    for (int i = 0; i < upgradeBars[1].upgradePrices.Length; i++) {
      BalanceLoader.Upgrade upgr;
      if (BalanceLoader.upgrades.TryGetValue(i, out upgr)) {
        upgradeBars[1].upgradePrices[i] = upgr.timeBonusCost;
        upgradeBars[1].parameters[i] = upgr.timeBonusPower;
      }
    }

    for (int i = 0; i < skins.Length; i++) {
      var obj = Instantiate(skinSlot, skinPanel, false);
      skins[i].slot = obj.GetComponent<SkinSlot>();
      skins[i].slot.id = i;

      BalanceLoader.Skin sh;
      if (BalanceLoader.skins.TryGetValue(skins[i].balanceTableName, out sh)) {
        skins[i].price = sh.cost;
      }
    }

    // The shop may sit under either manager, so the UI_States implementer is looked up on
    // whichever one is present.
    var mm = FindObjectOfType<MenuManager>();
    if (mm != null) {
      uiStates = mm.gameObject.GetComponent<UI_States>();
    }
    else {
      var ui_game = FindObjectOfType<UI_Game>();
      if (ui_game != null) {
        uiStates = ui_game.gameObject.GetComponent<UI_States>();
      }
      else {
        Debug.Log("Не могу найти на сцену скрипт наследующий интерфейс UI_States");
      }
    }
  }

  private void OnEnable() {
    FlurryEvents.Instance.StringEvent("Shop");
  }

  public void UpgradeLevelUp(int id) {
    // Refuses when the next level would run past the price array or above maximumUpgradeLvl. For
    // example, with maximumUpgradeLvl 10, curLvl 10 gives nextLvl 11 and returns; with six prices,
    // curLvl 5 gives nextLvl 6 and returns.
    var nextLvl = upgradeBars[id].curLvl + 1;
    if (nextLvl == upgradeBars[id].upgradePrices.Length) {
      return;
    }

    if (nextLvl > maximumUpgradeLvl) {
      return;
    }

    var cost = upgradeBars[id].upgradePrices[nextLvl];
    if (GameManager.Instance.CheckMoney(cost)) {
      AudioManager.PlaySound("buy");
      GameManager.Instance.SpentMoney(cost);
      upgradeBars[id].curLvl += 1;
      // The Upgrade plus index key is the same one LoadPrefs reads back on the next start.
      PlayerPrefs.SetInt("Upgrade" + id, upgradeBars[id].curLvl);
      RefreshGallery();
      FlurryEvents.Instance.StringKeyValueEvent("Upgrade", upgradeBars[id].name, nextLvl.ToString());
      GBNHZshow.Instance.Show("upgrade");
    }
    else {
      ShowNoMoneyPanel();
    }
  }

  private void Start() {
    // Runs after Awake, so the slots created there exist before LoadPrefs initializes them.
    LoadPrefs();
    RefreshGallery();
  }

  private void LoadPrefs() {
    currentSelectedSkin = PlayerPrefs.GetInt("selectedItem", 0);
    for (int i = 0; i < skins.Length; i++) {
      // Saved values win over the serialized isBought, which only serves as the default. Writing
      // the value back ensures the key exists from then on.
      int defaultVal = skins[i].isBought ? 1 : 0;
      skins[i].isBought = PlayerPrefs.GetInt("ItemBuyed" + i, defaultVal) > 0;
      PlayerPrefs.SetInt("ItemBuyed" + i, skins[i].isBought ? 1 : 0);

      skins[i].slot.Initialize(this, skins[i].skinSprite, skins[i].nameInShop, skins[i].price);

      for (int j = 0; j < upgradeBars.Length; j++) {
        upgradeBars[j].slot.Initialize(upgradeBars[j].name, upgradeBars[j].description, upgradeBars[j].parameterPrefix);
        // Levels are read with the same key UpgradeLevelUp writes, defaulting to level 0.
        upgradeBars[j].curLvl = PlayerPrefs.GetInt("Upgrade" + j, 0);
      }
    }

    for (int i = 0; i < receipts.Length; i++) {
      int defVal = receipts[i].isBought ? 1 : 0;
      receipts[i].isBought = PlayerPrefs.GetInt("receipt" + i, defVal) > 0;
      PlayerPrefs.SetInt("receipt" + i, receipts[i].isBought ? 1 : 0);

      receipts[i].slot.Initialize(this, receipts[i].receiptSprite, receipts[i].nameInShop, receipts[i].cost,
        receipts[i].rewardForCook);
    }

    RefreshGallery();
  }

  /// <summary>
  /// With reward set, the skin is granted without checking or spending money. Either way it is
  /// saved as bought and immediately selected.
  /// </summary>
  public void BuyItem(int id, bool reward = false) {
    if (!reward) {
      if (GameManager.Instance.CheckMoney(skins[id].price)) {
        AudioManager.PlaySound("buy");
        GameManager.Instance.SpentMoney(skins[id].price);
        PlayerPrefs.SetInt("ItemBuyed" + id, 1);
        skins[id].isBought = true;
        SelectItem(id);
        RefreshGallery();
        FlurryEvents.Instance.StringKeyEvent("Buy Item", "skin " + skins[id].nameInShop);
      }
      else {
        ShowNoMoneyPanel();
      }
    }
    else {
      PlayerPrefs.SetInt("ItemBuyed" + id, 1);
      skins[id].isBought = true;
      SelectItem(id);
      RefreshGallery();
      FlurryEvents.Instance.StringKeyEvent("Buy Item", "skin " + skins[id].nameInShop);
    }
  }

  /// <summary>
  /// A paid purchase of a recipe still locked by its prerequisite does nothing at all, while the
  /// reward path skips both the lock and the money check.
  /// </summary>
  public void BuyReceipt(int id, bool reward = false) {
    if (!reward) {
      if (!receipts[id].isLockedNow) {
        if (GameManager.Instance.CheckMoney(receipts[id].cost)) {
          AudioManager.PlaySound("buy");
          GameManager.Instance.SpentMoney(receipts[id].cost);
          PlayerPrefs.SetInt("receipt" + id, 1);
          receipts[id].isBought = true;
          RefreshGallery();
          FlurryEvents.Instance.StringKeyEvent("Buy Item", "recipe " + receipts[id].nameInShop);
          GBNHZshow.Instance.Show("buy");
        }
        else {
          ShowNoMoneyPanel();
        }
      }
    }
    else {
      PlayerPrefs.SetInt("receipt" + id, 1);
      receipts[id].isBought = true;
      RefreshGallery();
      FlurryEvents.Instance.StringKeyEvent("Buy Item", "recipe " + receipts[id].nameInShop);
    }
  }

  public void SelectItem(int id) {
    currentSelectedSkin = id;
    PlayerPrefs.SetInt("selectedItem", id);
    RefreshGallery();
  }

  /// <summary>
  /// Wraps forward, so with maxItems 6 the position goes from 5 back to 0; PreviousItem wraps 0 to
  /// 5.
  /// </summary>
  public void NextItem() {
    currentViewedItem++;
    if (currentViewedItem > maxItems - 1)
      currentViewedItem = 0;

    RefreshGallery();
  }

  public void PreviousItem() {
    currentViewedItem--;
    if (currentViewedItem < 0)
      currentViewedItem = maxItems - 1;

    RefreshGallery();
  }

  /// <summary>
  /// Redraws every slot from current state and also decides recipe lock state, so BuyReceipt's
  /// isLockedNow is only as fresh as the last refresh.
  /// </summary>
  public void RefreshGallery() {
    for (int i = 0; i < skins.Length; i++) {
      ActivateCorrectItemButton(i);
    }

    for (int i = 0; i < receipts.Length; i++) {
      ActivateCorrectReceiptButton(i);
      // A locked-at-start recipe opens as soon as the recipe at lockById is bought. For example,
      // if receipts[3].lockById is 1, receipts[3] shows its cost only after receipts[1].isBought.
      if (receipts[i].isLockedAtStart) {
        if (receipts[receipts[i].lockById].isBought) {
          receipts[i].slot.ShowCost(receipts[i].cost.ToString());
          receipts[i].isLockedNow = false;
          receipts[i].slot.LockObj(false);
        }
        else {
          receipts[i].slot.ShowUnlockText("Buy " + receipts[receipts[i].lockById].nameInShop + " to unlock");
          receipts[i].isLockedNow = true;
          receipts[i].slot.LockObj(true);
        }
      }
      else {
        receipts[i].slot.ShowCost(receipts[i].cost.ToString());
        receipts[i].isLockedNow = false;
        receipts[i].slot.LockObj(false);
      }
    }

    for (int i = 0; i < upgradeBars.Length; i++) {
      var data = upgradeBars[i];
      // parameters is indexed by the current level, so it needs at least curLvl + 1 entries.
      data.slot.SetSlot(data.curLvl, data.GetPrice(), data.parameters[data.curLvl]);
      if (data.curLvl >= maximumUpgradeLvl) {
        data.slot.upgradeButton.SetActive(false);
      }
      else {
        data.slot.upgradeButton.SetActive(true);
      }
    }
  }

  /// <summary>
  /// An unbought skin shows either the ad button or the buy button, chosen by buyWithAd. A bought
  /// skin shows the select button, except the equipped skin, which shows none.
  /// </summary>
  private void ActivateCorrectItemButton(int id) {
    if (!skins[id].isBought) {
      if (skins[id].buyWithAd) {
        skins[id].slot.RewardButton(true);
        skins[id].slot.BuyButton(false);
        skins[id].slot.SelectButton(false);
      }
      else {
        skins[id].slot.RewardButton(false);
        skins[id].slot.BuyButton(true);
        skins[id].slot.SelectButton(false);
      }
    }
    else {
      if (currentSelectedSkin == id) {
        skins[id].slot.RewardButton(false);
        skins[id].slot.BuyButton(false);
        skins[id].slot.SelectButton(false);
      }
      else {
        skins[id].slot.RewardButton(false);
        skins[id].slot.BuyButton(false);
        skins[id].slot.SelectButton(true);
      }
    }
  }

  /// <summary>
  /// Same rule as for skins, but recipes have no select button, so a bought recipe shows no button.
  /// </summary>
  private void ActivateCorrectReceiptButton(int id) {
    if (!receipts[id].isBought) {
      if (receipts[id].buyWithAd) {
        receipts[id].slot.RewardButton(true);
        receipts[id].slot.BuyButton(false);
      }
      else {
        receipts[id].slot.RewardButton(false);
        receipts[id].slot.BuyButton(true);
      }
    }
    else {
      receipts[id].slot.RewardButton(false);
      receipts[id].slot.BuyButton(false);
    }
  }

  public void CloseShop() {
    FlurryEvents.Instance.StringEvent("Close Shop");
    uiStates.CloseShop();
  }

  private void OnDisable() {
  }

  public void ShowNoMoneyPanel() {
    NoMoneyPanel.SetActive(true);
  }


  public void ToModeSelect() {
    FlurryEvents.Instance.StringEvent("Close Shop");
    uiStates.OpenModeSelect();
  }

  public void ButtonReward(string type) {
    FlurryEvents.Instance.StringEvent("Tap Reward " + type);
  }

  /// <summary>
  /// Maps the reward type to a number used in the key passed to GBNHZinit.GetDelay, whose result is
  /// added as money. No Money reads reward2 and Earn Gold reads reward1; any other type leaves
  /// toGive at 0 and reads reward0.
  /// </summary>
  public void RewardEarned(string type) {
    int toGive = 0;
    switch (type) {
      case "No Money":
        toGive = 2;
        break;
      case "Earn Gold":
        toGive = 1;
        break;
      default:
        Debug.Log("Нет такого реварда");
        break;
    }

    GameManager.Instance.AddMoney((int) GBNHZinit.GetDelay("reward" + toGive));

    FlurryEvents.Instance.StringEvent("Reward " + type + " Earned ");
  }
}
