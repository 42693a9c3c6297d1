/*
 * Runs the game scene's top-level flow. It holds the player's money, which is kept in PlayerPrefs
 * and seeded from the balance config. It toggles pause and the receipt panel through
 * Time.timeScale and the UI_States interface, and at mission end turns OrderManager's counters
 * into stars, saved progress and a reward. OrderManager calls MissionEnded when its timer runs
 * out, and reaches AddMoney through CalculateReward.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FyberPlugin;

/// <summary>
/// Управление главным игровым процессом.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    
    private UI_States uiGame;       //основной интерфейс пауза, игра, 
    private bool isPause;            //стоит ли на паузе

    [SerializeField] private OrderManager orderManager;
    [SerializeField] private WinLosePanel winlosePanel;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Unity's overloaded == treats a destroyed instance as null, so after a scene
                // change this searches the new scene again.
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    #region receipts
    private List<OrderTable> orderTables = new List<OrderTable>();      //Доступные чаны для выполнения заказов
    [SerializeField] private ReceiptPanel receiptPanel;                 //Панель редактирования чана
    #endregion

	#region Money

    public List<string> orders;
	private int money;

	/// <summary>
	/// Static, so it stays true across scene loads. Once it is set, later GameManager instances
	/// read money at once instead of waiting for GBNHZinit.
	/// </summary>
	private static bool amazonMoneyLoadedFromBalance;

	[SerializeField] private Text[] moneyTexts; // компоненты для обновления текста с деньгами

	#endregion

	private void Awake()
    {
        //Время и звук в норме
        AudioManager.Unpause();

        // In the menu scene MenuManager itself implements UI_States; otherwise the UI_States
        // component on the UI_Game object is used. If neither is found, uiGame stays null and the
        // pause, receipt and win/lose calls throw.
        MenuManager menu = FindObjectOfType<MenuManager>();

        // если меню не найдено, значит, скрипт на текущей сцене
        if (menu != null)
        {
            uiGame = menu.gameObject.GetComponent<UI_States>();
        }
        else
        {
            // скрипт не на сцене только первонач.
            UI_Game game = FindObjectOfType<UI_Game>();

            if (game != null)
            {
                uiGame = game.gameObject.GetComponent<UI_States>();
            }
            else
            {
                Debug.Log("Не могу найти на сцену скрипт наследующий интерфейс UI_States");
            }
        }

        Time.timeScale = 1;     //запуск таймера

		if (amazonMoneyLoadedFromBalance == false)
		{
			GBNHZinit.AddOnLoadListener(OnLoad);
		}
		else
		{
			LoadPrefs();
		}
	}

	private void OnLoad(bool status)
	{
		LoadPrefs();
	}

	private void OnDisable()
	{
		GBNHZinit.RemoveOnLoadListener(OnLoad);
	}

	private void OnDestroy()
	{
		Instrument.OrderIsReady -= OnOrderReady;
		LANRIDORCheatGUI.OnAddMoney -= AddMoney;
	}


	private void LoadPrefs()
	{
		int moneyOnStart = 1000;
		BalanceLoader.Config moneyConfig;
		if (BalanceLoader.config.TryGetValue("amazonMoney", out moneyConfig))
		{
			moneyOnStart = (int) moneyConfig.parameter;
		}

		amazonMoneyLoadedFromBalance = true;



		// Money comes from PlayerPrefs; a first start gets the balance's amazonMoney.
		money = PlayerPrefs.GetInt("money", moneyOnStart);
		UpdateMoneyTexts();
	}

	void Start()
    {
		//Время и звук в норме
		Time.timeScale = 1;
		AudioManager.PlayMusic("MenuMusic", 0.35f);
		UpdateMoneyTexts();

	    // Subscribed here and removed in OnDestroy, because both events are static and would
	    // otherwise keep calling a destroyed GameManager.
	    Instrument.OrderIsReady += OnOrderReady;
		LANRIDORCheatGUI.OnAddMoney += AddMoney;
	}

    private void OnOrderReady(string ingridientName)
    {
        // если рецепт заказа указан как важный, его нужно подсветить
        var i = ItemsDB.Instance.GetIngridient(ingridientName);
        // Any ready ingredient marked shouldHighlightOrderTable turns on the highlight of every
        // registered OrderTable; this handler never passes false.
        if (i.shouldHighlightOrderTable)
        {
            HighLightOrderTables(true);
        }
    }

	private void UpdateMoneyTexts() // обновление текстов с деньгами
	{
		foreach (var moneyText in moneyTexts)
			moneyText.text = money.ToString();
	}

    public bool CheckMoney(int amount)
    {
        return money >= amount;
    }

    /// <summary>
    /// Subtracts without checking the balance, so pairing it with CheckMoney is left to the caller.
    /// The new total is written to PlayerPrefs at once.
    /// </summary>
    public void SpentMoney(int amount)
    {
        money -= amount;
        PlayerPrefs.SetInt("money", money);
        UpdateMoneyTexts();
    }

	public void AddMoney(int amount)
	{
		money += amount;
		PlayerPrefs.SetInt("money", money);
		UpdateMoneyTexts();
	}

    public void ButtonPause()       // при нажатии на паузu вызывается эта функция
    {
        //Функция меняющая состояние приложения с паузы на игру
        isPause = !isPause;
		if (!isPause)
		{
			AudioManager.Unpause();
			FlurryEvents.Instance.StringEvent("Tap Resume PW");
			uiGame.Game();
		}
		else
		{
			AudioManager.Pause();
			uiGame.Pause();
			GBNHZshow.Instance.Show("pause");
		}

		// A timeScale of 0 also stops OrderManager's timers, since they count down by the scaled
		// Time.deltaTime.
		Time.timeScale = !isPause ? 1 : 0;
    }

    #region Receipt

    //Вывести информацию о рецепте
    public void ShowReceipt(string _name, float curTimer)
    {
        // Time stops while the panel is open, so order and mission timers do not run;
        // CloseReceiptPanel restores 1.
        Time.timeScale = 0;
        receiptPanel.ShowReceipt(_name, curTimer);
        uiGame.Receipt();
    }

    //закрыть панель с рецептом
    public void CloseReceiptPanel()
    {
        Time.timeScale = 1;
        uiGame.Game();
    }

    //Пополнить список доступных чанов (в Awake у OrderTable)
    public void AddOrderTable(OrderTable t)
    {
        orderTables.Add(t);
    }

    //подсветить доступные чаны
    public void HighLightOrderTables(bool on)
    {
        for (int i = 0; i < orderTables.Count; i++)
		{
			orderTables[i].SetHighlight(on);
		}
    }
    #endregion
    
    #region Mission

    public void MissionEnded()
    {
        if (!orderManager.isFreeMode())
            GBNHZshow.Instance.Show("missionend");
        float percent;
        // Success rate is completed orders over all finished orders. For example, 4 done and 1
        // failed gives 0.8, which CalcStars sees as 80 and rates 3 stars. With no finished orders
        // the rate is 0, which counts as a loss.
        if (orderManager.completedOrders + orderManager.failedOrders != 0)
            percent = (orderManager.completedOrders / ((float)orderManager.completedOrders + orderManager.failedOrders));
        else
            percent = 0;

        int CalculatedStars = CalcStars(percent * 100);
        if (CalculatedStars > 0)
        {
            FlurryEvents.Instance.StringEvent("Win Level " + (orderManager.isFreeMode() ? "FreeMode" : (orderManager.curMission + 1).ToString()));
            // The win flag uses the 1-based mission number, while the star key below uses the
            // 0-based curMission. In free mode curMission is 100, so the keys become "mission101"
            // and "missionStars100".
            PlayerPrefs.SetInt("mission" + (orderManager.curMission + 1), 1);

            if (!orderManager.isFreeMode())
                AudioManager.PlaySound("win", 1f);
        }
        else
        {
            if (!orderManager.isFreeMode())
                AudioManager.PlaySound("lose", 1f);
            FlurryEvents.Instance.StringEvent("Lose Level " + (orderManager.isFreeMode() ? "FreeMode" : (orderManager.curMission + 1).ToString()));
        }

        // Stars are only ever raised, so replaying with a worse result keeps the best score.
        if (PlayerPrefs.GetInt("missionStars" + orderManager.curMission, 0) < CalculatedStars)
            PlayerPrefs.SetInt("missionStars" + orderManager.curMission, CalculatedStars);

        Time.timeScale = 0;
        // Must run before winlosePanel.Initialize reads penaltyInGold and totalReward, because
        // CalculateReward computes both and also pays totalReward into money.
        orderManager.CalculateReward();
        winlosePanel.Initialize(orderManager, CalculatedStars, orderManager.completedOrders, orderManager.failedOrders,
            orderManager.rewardSum, orderManager.tipSum, orderManager.penaltyInGold, orderManager.totalReward);
        uiGame.WinLose();
    }

    public void RestartGame()
    {
        // timeScale is global and carries into the next scene, so it is reset before the reload.
        // The pause-screen event is sent only when restarting from pause.
        Time.timeScale = 1;
        if (isPause)
            FlurryEvents.Instance.StringEvent("Tap Replay PW");
        FlurryEvents.Instance.StringEvent("Replay Level " + (orderManager.isFreeMode() ? "Freemode" : (orderManager.curMission + 1).ToString()));
        LoadingManager.Instance.LoadSceneAsync("Game");
    }

    public void PlayNext()
    {
        // Free mode continues in the same scene by clearing OrderManager's orders and counters,
        // while a mission goes to the shop panel.
        if (orderManager.isFreeMode())
        {
            Time.timeScale = 1;
            orderManager.ResetTimer();
            uiGame.Game();
        }
        else
        {
            uiGame.OpenShop();
        }
    }

    public void OpenShop()
    {
        uiGame.OpenShop();
    }

    public void MainMenu()
    {
        Time.timeScale = 1;

        FlurryEvents.Instance.StringEvent("Tap Main Menu PW");
        LoadingManager.Instance.LoadSceneAsync("Menu");
    }

    /// <summary>
    /// Thresholds are inclusive: 80 and above gives 3, 50 up to 80 gives 2, 25 up to 50 gives 1,
    /// and below 25 gives 0.
    /// </summary>
    private int CalcStars(float percent)
    {
        if (percent >= 80)
            return 3;
        else if (percent >= 50)
            return 2;
        else if (percent >= 25)
            return 1;
        else
            return 0;
    }
	#endregion
}
