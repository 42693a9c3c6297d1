/*
 * Runs one level of orders. LoadPrefs reads the mission index, where 100 means free mode, and
 * Initialize collects the ingredients that may be ordered. Awake then applies balance overrides
 * for mission time and upgrade bonuses. Update counts down the GBNHZshow timers, a five-second
 * wait before the first order, the mission timer and each open order's time. MakeOrder runs for
 * the first order and again after every completed or failed order, so orders are replaced one for
 * one. Rewards, tips and a failure penalty accumulate until GameManager.MissionEnded calls
 * CalculateReward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class OrderManager : MonoBehaviour
{
    private static OrderManager _instance;

    #region Singleton
    /// <summary>
    /// Возвращает экземпляр объекта
    /// </summary>
    public static OrderManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<OrderManager>();
            }
            return _instance;
        }
    }
    #endregion

    [Serializable]
    public class Order
    {
        public string ingridientName;
        public float timeForOrder;
        public OrderButton orderButton;

        public GameObject receiptDummy;
    }
    
    /// <summary>
    /// Структура для хранения списков ингриедентов для миссий
    /// </summary>
    [Serializable]
    public struct MissionsOrders
    {
        public string[] ingridientNames;
        public float customTime;
    }

    public MissionsOrders[] missions;
    public int curMission;

    [SerializeField] private OrderPanel orderPanel;

    private float firstOrderPause = 5;
    private float missionTimer;
    [SerializeField] private Text missionTimerText;

    public int completedOrders;
    public int failedOrders;

    /// <summary>
    /// Grows by 5 per failed order and is applied to the whole reward in CalculateReward.
    /// </summary>
    private int penaltyInpercents;
    public int penaltyInGold;
    public int rewardSum;
    public int tipSum;
    public int totalReward;
    public List<Order> orders = new List<Order>();
    public List<string> allowedIngridients = new List<string>();

    private int rareChance;

    private float ordersInterval = -1;

	//==ads
	[SerializeField] private float afterStartAd;
	private float afterStartCounter;
	private bool isAfterStartAd;

	[SerializeField] private float intervalFreeMode;
	private bool isIntervalFreeModeAd;
	private float intervalFreeModeCounter;

    /// <summary>
    /// Fallback used when the balance has no "missionTime" entry; Awake adds the time-upgrade bonus
    /// either way.
    /// </summary>
    private float missionTime = 270;
    #region Timer
    public const float DELAY_BETWEEN_RECEIPTS = 5f;				// задержка появления нового заказа
    private float ordersTimer = -1;
    #endregion

    #region Upgrages
    /// <summary>
    /// Indexed by the time-upgrade level stored as "Upgrade1", so that level must be 0 to 4. Awake
    /// replaces entries with the Upgrades sheet's timeBonusPower for the levels found there.
    /// </summary>
    private int[] bonusTimes = new int[] { 0, 10, 20, 30, 40 };      //бонус ко времени
    #endregion

    public event Action OnOrderFail;

    #region Start and Update
    void Awake()
    {
		afterStartCounter = afterStartAd;

        // LoadPrefs must run first, because Initialize and the mission-time choice below both
        // depend on curMission.
        LoadPrefs();
        
        Initialize();

        //Вычитываем настройки апгрейдов
        for (int i = 0; i < bonusTimes.Length; i++)
        {
            BalanceLoader.Upgrade upgrade;

			if (BalanceLoader.upgrades.TryGetValue(i, out upgrade))
            {
                bonusTimes[i] = upgrade.timeBonusPower;
            }
        }

        // The "Upgrade0" level feeds rareChance, which raises the share of expensive orders in
        // free mode (see MakeOrder).
        rareChance +=  PlayerPrefs.GetInt("Upgrade" + 0, 0);
        for (int i = 0; i < missions.Length; i++)
        {
            if (BalanceLoader.missions.ContainsKey(i))
            {
                BalanceLoader.Mission mission;
                if (BalanceLoader.missions.TryGetValue(i, out mission))
                {
                    // Only a positive missionTime from the Missions sheet replaces the inspector's
                    // customTime.
                    if (BalanceLoader.missions[i].missionTime > 0)
                        missions[i].customTime = mission.missionTime;
                }
                else
                    missions[i].customTime = 0;
            }
        }

        //Время на миссию
        BalanceLoader.Config config;
        // Without a "missionTime" config entry this whole choice is skipped and 270 stays, even
        // for a mission that has a customTime.
        if (BalanceLoader.config.TryGetValue("missionTime", out config))
        {
            if (isFreeMode())
                missionTime = config.parameter;
            else if (missions[curMission].customTime > 0)
                missionTime = missions[curMission].customTime;
            else
                missionTime = config.parameter;
        }

        // For example, a base of 180 with upgrade level 2 and default bonuses gives 200 seconds.
        missionTime += bonusTimes[PlayerPrefs.GetInt("Upgrade" + 1, 0)];
        BalanceLoader.Config ordersConfig;
        if (BalanceLoader.config.TryGetValue("orderInterval", out ordersConfig))
        {
            ordersInterval = ordersConfig.parameter;
        }
    }

    private void LoadPrefs()
    {
        curMission = PlayerPrefs.GetInt("mission", 0);

		//ads
		isAfterStartAd = curMission != 100 && afterStartAd > 1;
		// Each GBNHZshow timer is enabled only for a setting above 1. The after-start one fires
		// once per mission; the interval one repeats, and only in free mode.
		isIntervalFreeModeAd = curMission == 100 && intervalFreeMode > 1;
		intervalFreeModeCounter = intervalFreeMode;


		FlurryEvents.Instance.StringEvent("Start Mode " + (!isFreeMode() ? "Mission" : "Free"));
	}
	private void Initialize()
    {
        //Спрятать кнопку таймера и выдать разрешенные ингредиенты для миссии
        missionTimerText.gameObject.SetActive(false);
        if (curMission != 100)  //mission
        {
            allowedIngridients.AddRange(missions[curMission].ingridientNames);
        }
        else  //freemode
        {
            for (int i = 0; i < missions.Length; i++)
            {
                // Free mode pools every mission whose "receipt" flag is set. A name found in
                // several pools is added more than once, so it is picked more often. With no flag
                // set the list stays empty, and picking an order from it throws.
                if (PlayerPrefs.GetInt("receipt" + i, 0) > 0)
                    allowedIngridients.AddRange(missions[i].ingridientNames);
            }
        }
    }

    public bool isFreeMode()
    {
        return curMission == 100;
    }

    void Update()
    {
			if(isFreeMode())
			{
				if(isIntervalFreeModeAd && intervalFreeModeCounter > 0)
				{
					intervalFreeModeCounter -= Time.deltaTime;
					if(intervalFreeModeCounter <= 0)
						{
							// The counter reloads after each call, so this repeats every
							// intervalFreeMode seconds of scaled time.
							GBNHZshow.Instance.Show("freemodeinterval");
							intervalFreeModeCounter = intervalFreeMode;
						}
				}
			}
			
			else
			{
				if(isAfterStartAd)
				{
					afterStartCounter -= Time.deltaTime;
					if(afterStartCounter <= 0)
					{
						GBNHZshow.Instance.Show("aftermissionstart");
						isAfterStartAd = false;
					}
				}
			}
		
		
        //первый заказ
        if (firstOrderPause > 0)
        {
            firstOrderPause -= Time.deltaTime;
            // The first order is made with no delay, and the mission timer starts on the same
            // frame.
            if (firstOrderPause < 0)
            {
                StartCoroutine(MakeOrder(0));
                missionTimerText.gameObject.SetActive(true);
                missionTimer = missionTime;
            }
        }

        //Таймер на миссию
        float minutes = Mathf.CeilToInt(missionTimer) / 60;
        float seconds = Mathf.CeilToInt(missionTimer) % 60;
        missionTimerText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        if (missionTimer > 0)
        {
            missionTimer -= Time.deltaTime;
            // MissionEnded is reached only on the frame the timer crosses zero, since afterwards
            // missionTimer > 0 is false. It also sets timeScale to 0.
            if (missionTimer <= 0)
            {
                GameManager.Instance.MissionEnded();
            }
        }

        //orders
        for (int i = 0; i < orders.Count; i++)
        {
            Order order = orders[i];
            order.timeForOrder -= Time.deltaTime;
            order.orderButton.UpdateButton(order.timeForOrder);

            if (order.timeForOrder < 0)
            {
                FlurryEvents.Instance.StringKeyEvent("RecipeFailed", order.ingridientName);
                Destroy(order.orderButton.gameObject);
                orders.Remove(order);
                // Stepping back keeps the loop from skipping the order that moved into this index
                // after the removal.
                i--;
                failedOrders++;

                OrderFailed();

                StartCoroutine(MakeOrder(DELAY_BETWEEN_RECEIPTS));
            }

            // Only the first three orders show their buttons; later ones keep counting down while
            // hidden.
            order.orderButton.gameObject.SetActive(i <= 2);
        }
    }

    #endregion

    #region OrdersMethods
	/// <summary>
	/// Откладывает на delay времени создание заказа
	/// </summary>
    private IEnumerator MakeOrder(float delay)
    {
        yield return new WaitForSeconds(delay);

        bool isExpensiveOrder = false;
        if (isFreeMode())
        {
            int roll = UnityEngine.Random.Range(0, 100);
            // roll is 0 to 99. With rareChance 0, rolls of 50 and above give an expensive order, a
            // 50% chance. rareChance 20 lowers the bar to 40, giving 60%.
            isExpensiveOrder = roll >= 50f - rareChance / 2f;
        }
        ordersTimer = ordersInterval;

        //создание заказа
        Order newOrder = new Order();
        newOrder.ingridientName = !isFreeMode() ? GetRandomAllowedIngridient() : GetRandomIngridientByType(isExpensiveOrder);
        newOrder.timeForOrder = ItemsDB.Instance.GetIngridientOrderTime(newOrder.ingridientName);
        newOrder.orderButton = orderPanel.CreateOrderButton(newOrder.ingridientName, newOrder.timeForOrder);
        orders.Add(newOrder);

        CarLiftVisualization.Instance.PasteCarModelOnSpwan(ItemsDB.Instance.GetReceiptDummy(newOrder.ingridientName));
    }

    private void OrderFailed()
    {
        penaltyInpercents += 5;
        AudioManager.PlaySound("wrongorder", 1f);

        if (OnOrderFail != null)
            OnOrderFail();
    }

    private void OrderCompleted(string _name)
    {
        AudioManager.PlaySound("rightorder", 1f);

        // Picks the earliest open order with that name; CheckInOrders has already found that one
        // exists.
        Order currentOrder = orders.First(o => o.ingridientName == _name);
        rewardSum += (int)ItemsDB.Instance.GetIngridientReward(currentOrder.ingridientName);

        // The share of the order's time already used: 15 seconds left of 20 gives 25.
        float percent = 100 - ((currentOrder.timeForOrder / ItemsDB.Instance.GetIngridientOrderTime(currentOrder.ingridientName)) * 100);
        // Faster work earns more. At 25% used, an item with reward 100 earns a tip of 25; at 70%
        // it earns 10; at 80% or more it earns nothing.
        tipSum += (int)CalcTip(percent, currentOrder.ingridientName);
        FlurryEvents.Instance.StringKeyEvent("RecipeComplete", currentOrder.ingridientName + "|" + currentOrder.timeForOrder);

        Destroy(currentOrder.orderButton.gameObject);
        orders.Remove(currentOrder);
        completedOrders++;

        StartCoroutine(MakeOrder(DELAY_BETWEEN_RECEIPTS));
    }

    public bool CheckInOrders(string _name)
    {
        for (int i = 0; i < orders.Count; i++)
        {
            if (orders[i].ingridientName == _name)
            {
                OrderCompleted(_name);
                return true;
            }
        }
        return false;
    }

    public string GetOrderIngridient(int slot)
    {
        // slot must be below orders.Count, or the list indexer throws.
        return orders[slot].ingridientName;
    }

    public float GetOrderTime(int slot)
    {
        return orders[slot].timeForOrder;
    }

    public string GetRandomAllowedIngridient()
    {
        return allowedIngridients[UnityEngine.Random.Range(0, allowedIngridients.Count)];
    }

    public string GetRandomIngridientByType(bool expensive)
    {
        string[] allowedType;

        if (expensive)
        {
            // Rarity 0 counts as cheap and any other value as expensive. If no allowed item is of
            // the requested kind, any allowed item is picked.
            allowedType = allowedIngridients.Where(i => ItemsDB.Instance.GetRarity(i) != 0).ToArray();
            if (allowedType.Any())
                return allowedType[UnityEngine.Random.Range(0, allowedType.Length)];
            else
                return allowedIngridients[UnityEngine.Random.Range(0, allowedIngridients.Count)];
        }
        else
        {
            allowedType = allowedIngridients.Where(i => ItemsDB.Instance.GetRarity(i) == 0).ToArray();
            if (allowedType.Any())
                return allowedType[UnityEngine.Random.Range(0, allowedType.Length)];
            else
                return allowedIngridients[UnityEngine.Random.Range(0, allowedIngridients.Count)];
        }
    }

    private float CalcTip(float percent, string _name)
    {
        if (percent >= 80)
            return 0f;
        else if (percent >= 66)
            return ItemsDB.Instance.GetIngridientReward(_name) / 100 * 10f;
        else if (percent >= 41)
            return ItemsDB.Instance.GetIngridientReward(_name) / 100 * 15f;
        else
            return ItemsDB.Instance.GetIngridientReward(_name) / 100 * 25f;
    }

    public void CalculateReward()
    {
        // For example, reward 300, tips 40 and 3 failures: 340/100*15 truncates to 51, leaving
        // 289. There is no cap, so 20 or more failures make the total 0 or less and no money is
        // added.
        penaltyInGold = (int)(((rewardSum + tipSum) / 100f) * penaltyInpercents);
        totalReward = rewardSum + tipSum - penaltyInGold;

        if (totalReward > 0)
        {
            GameManager.Instance.AddMoney(totalReward);
        }
    }

    public void ResetTimer()
    {
        // Stopping coroutines also cancels any pending MakeOrder, so no order from the last round
        // appears after the reset. The GBNHZshow counters are not reset here.
        StopAllCoroutines();
        DeleteAllOrders();

        missionTimerText.gameObject.SetActive(false);
        firstOrderPause = 5;
        missionTimer = 0;

        completedOrders = 0;
        failedOrders = 0;

        penaltyInpercents = 0;
        penaltyInGold = 0;
        tipSum = 0;
        totalReward = 0;
        rewardSum = 0;
    }

    public void DeleteAllOrders()
    {
        for (int i = 0; i < orders.Count; i++)
        {
            Destroy(orders[i].orderButton.gameObject);
        }
        orders.Clear();
    }

    public static bool IsMissionReceipt(string _name)
    {
        // Static, but it goes through Instance, so it needs an OrderManager in the loaded scene.
        // It checks every mission's list, not just the current one.
        return Instance.missions.Any(mission => mission.ingridientNames.Contains(_name));
    }
    #endregion
}
