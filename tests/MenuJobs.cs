/*
 * Tests the Menu scene, its shop tabs, skins, recipes, upgrades and rewards, missions and mode
 * select, text styles, localization, plugins and the network object, plus the TestAds screen. Each
 * test here expects 500 coins at the start, so most purchases and rewards are checked by the coins
 * left in ShopMoney and by the PlayerPrefs keys they save. A scene change through SceneManager
 * only takes effect at the next frame, so every PlayGame, Play, MainMenu or restart is followed by
 * Wait(Shell.Frame). Job21 rewrites a shipped Resources file and restores it in a finally block,
 * so other tests still read the original.
 */
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of the Menu and of the screens beside the game, one test a job.
/// </summary>
public class MenuJobs : Scene
{
    [Fact]
    public void Job01_Start_and_balance()
    {
        // The loading panel shows at start and is expected to be gone once a single frame has
        // passed.
        Player.Start();
        Assert.True(Go("LoadingPanel").activeSelf);
        Wait(Shell.Frame);

        Assert.False(Go("LoadingPanel").activeSelf);
        ShopManager shop = OpenShop();
        Assert.Equal("Rally Car", shop.receipts[1].nameInShop);
        Assert.Equal("300", Field<Text>(shop.receipts[1].slot, "costText").text);
        Assert.Equal(200, shop.skins[1].price);
        Assert.Equal(120, shop.upgradeBars[0].upgradePrices[1]);

        Find<MenuManager>().PlayGame();
        Wait(Shell.Frame);
        Assert.Equal(60, ItemsDB.Instance.GetIngridientReward("car_city"));
        Assert.Equal(80, ItemsDB.Instance.GetIngridientOrderTime("car_city"));
        Assert.Equal(3, ItemsDB.Instance.GetIngridientCookTime("tuned_engine"));
        Wait(5);
        // Five seconds into the first mission the timer reads 01:30, the base length that Job07's
        // upgrade raises.
        Assert.Equal("01:30", Text("MissionTimer"));
    }

    [Fact]
    public void Job02_Coins()
    {
        Open();
        Assert.Equal("500", Text("Money"));

        // The cheat adds 1000 coins (500 to 1500), and buying skin 1 at 200 leaves 1300, which the
        // game scene and the money key must both show.
        Find<LANRIDORCheatGUI>().AddMoney();
        OpenShop();
        Assert.Equal("1500", Text("ShopMoney"));
        Find<ShopManager>().BuyItem(1);
        Assert.Equal("1300", Text("ShopMoney"));

        Find<MenuManager>().PlayGame();
        Wait(Shell.Frame);
        Assert.Equal("1300", Text("Money"));
        Assert.Equal(1300, PlayerPrefs.GetInt("money"));
        // Reads two private static events by reflection and expects every handler left on them
        // after the scene change to have a target that, cast to Object, compares unequal to null.
        foreach (FieldInfo handlers in new[] { typeof(LANRIDORCheatGUI).GetField("OnAddMoney", BindingFlags.Static | BindingFlags.NonPublic),
            typeof(Instrument).GetField("OrderIsReady", BindingFlags.Static | BindingFlags.NonPublic) })
        {
            Assert.All(((System.Delegate)handlers.GetValue(null)).GetInvocationList(), handler => Assert.True((Object)handler.Target != null));
        }
    }

    [Fact]
    public void Job03_Menu()
    {
        Open();
        MenuManager menu = Find<MenuManager>();

        // The panels open and close in a chain: shop, mode select, missions, then back through the
        // same steps to the main panel.
        menu.OpenShop();
        Assert.True(Go("ShopPanel").activeSelf);
        Assert.False(Go("MainPanel").activeSelf);
        Find<ShopManager>().ToModeSelect();
        Assert.True(Go("ModeSelectPanel").activeSelf);
        menu.OpenMissions();
        Assert.True(Go("MissionsPanel").activeSelf);
        menu.CloseMissions();
        Assert.True(Go("ModeSelectPanel").activeSelf);
        menu.CloseModeSelect();
        Assert.True(Go("ShopPanel").activeSelf);
        Find<ShopManager>().CloseShop();
        Assert.True(Go("MainPanel").activeSelf);
        Assert.False(Go("ShopPanel").activeSelf);
    }

    [Fact]
    public void Job04_Shop_tabs()
    {
        Open();
        Find<MenuManager>().OpenShop();
        Assert.True(Go("Skins").activeSelf);
        Assert.False(Go("Recipes").activeSelf);

        // Using the Upgrades tab shows its page, hides Skins and swaps the two tab sprites between
        // tab_on and tab_off.
        Go("UpgradesTab").GetComponent<ShopTabButton>().UseButton();

        Assert.True(Go("Upgrades").activeSelf);
        Assert.False(Go("Skins").activeSelf);
        Assert.Equal("tab_on", Sprite("UpgradesTab"));
        Assert.Equal("tab_off", Sprite("SkinsTab"));
    }

    [Fact]
    public void Job05_Skins()
    {
        Open();
        ShopManager shop = OpenShop();

        // Buying skin 1 spends 200 of the 500 and selects it; BuyItem(true) on skin 2 leaves the
        // 300 untouched.
        shop.skins[1].slot.BuyItem();
        Assert.Equal("300", Text("ShopMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedItem"));
        shop.skins[2].slot.BuyItem(true);
        Assert.Equal("300", Text("ShopMoney"));
        // With skin 0 selected, skin 2 is expected to show its select button; selecting skin 2
        // then turns on SkinGold in the game and turns off SkinBlue.
        shop.skins[0].slot.SelectItem();
        Assert.True(Field<GameObject>(shop.skins[2].slot, "selectButton").activeSelf);
        shop.skins[2].slot.SelectItem();

        Find<MenuManager>().PlayGame();
        Wait(Shell.Frame);
        Assert.True(Go("SkinGold").activeSelf);
        Assert.False(Go("SkinBlue").activeSelf);
    }

    [Fact]
    public void Job06_Recipes()
    {
        Open();
        ShopManager shop = OpenShop();
        // Recipe 2 stays locked while recipe 1 is unbought: the first try fails, BuyReceipt(true)
        // on recipe 1 lifts the lock without spending, and recipe 2 then takes all 500 coins.
        Assert.Equal("Buy Rally Car to unlock", Field<Text>(shop.receipts[2].slot, "unlockText").text);

        shop.receipts[2].slot.BuyReceipt();
        Assert.False(shop.receipts[2].isBought);
        shop.receipts[1].slot.BuyReceipt(true);
        Assert.False(Field<GameObject>(shop.receipts[2].slot, "lockObj").activeSelf);
        shop.receipts[2].slot.BuyReceipt();

        Assert.True(shop.receipts[2].isBought);
        Assert.Equal("0", Text("ShopMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("receipt2"));
    }

    [Fact]
    public void Job07_Upgrades()
    {
        Open();
        ShopManager shop = OpenShop();

        // Upgrade 1 costs 100 here (500 to 400); its cost text then reads 200, and only the first
        // of its segments is on.
        shop.UpgradeLevelUp(1);

        UpgradeSlot slot = shop.upgradeBars[1].slot;
        Assert.Equal("400", Text("ShopMoney"));
        Assert.Equal("200", slot.costText.text);
        Assert.Equal("Mission time +15 s", slot.upgradeDescriptionText.text);
        Assert.Equal("segment_on", slot.segments[0].sprite.name);
        Assert.Equal("segment_off", slot.segments[1].sprite.name);
        shop.UpgradeLevelUp(0);
        Assert.Equal(1, PlayerPrefs.GetInt("Upgrade0"));

        // With the mission reset to 0, the 15 s upgrade turns Job01's 01:30 into 01:45, and
        // upgrade 0 at level 1 is expected as a rareChance of 1.
        PlayerPrefs.SetInt("mission", 0);
        Find<MenuManager>().PlayGame();
        Wait(5.1f);
        Assert.Equal("01:45", Text("MissionTimer"));
        Assert.Equal(1, Field<int>(Find<OrderManager>(), "rareChance"));
    }

    [Fact]
    public void Job08_Ad_rewards()
    {
        Open();
        OpenShop();

        // "Earn Gold" adds 100 (500 to 600) and "No Money" adds 50 (600 to 650).
        Find<ShopManager>().RewardEarned("Earn Gold");
        Assert.Equal("600", Text("ShopMoney"));
        Find<ShopManager>().RewardEarned("No Money");
        Assert.Equal("650", Text("ShopMoney"));
    }

    [Fact]
    public void Job09_Mode_and_missions()
    {
        // Two stars saved for mission 0 show on Mission1's first star child but not on its second.
        PlayerPrefs.SetInt("missionStars0", 2);
        Open();
        Find<MenuManager>().OpenMissions();
        Assert.Equal("star_on", Go("Mission1").transform.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal("star_off", Go("Mission1").transform.GetChild(2).GetComponent<Image>().sprite.name);

        // Mission2 is expected to stay in the menu until the mission1 key is 1; after that it
        // loads the game at curMission 1.
        Go("Mission2").GetComponent<MissionSlot>().Play();
        Wait(Shell.Frame);
        Assert.NotNull(Find<MenuManager>());
        PlayerPrefs.SetInt("mission1", 1);
        Go("Mission2").GetComponent<MissionSlot>().Play();
        Wait(Shell.Frame);
        Assert.Equal(1, Find<OrderManager>().curMission);

        Find<UI_Game>().OpenShop();
        Wait(Shell.Frame);
        Find<ShopManager>().ToModeSelect();
        // Free mode, reached through the game's shop and mode select, is expected to allow only
        // car_city.
        Go("FreeMode").GetComponent<MissionSlot>().Play();
        Wait(Shell.Frame);
        Assert.Equal(new[] { "car_city" }, Find<OrderManager>().allowedIngridients);
    }

    [Fact]
    public void Job19_Text_styles()
    {
        Open();

        Assert.Equal(20, Go("Title").GetComponent<Text>().fontSize);
        Assert.Equal(new Vector2(1, -1), Go("Title").GetComponent<Shadow>().effectDistance);
        // Title is expected to carry both a shadow offset and a red outline, while PlayLabel has
        // no Outline.
        Assert.Equal(Color.red, Go("Title").GetComponent<Outline>().effectColor);
        Assert.Equal(40, Go("PlayLabel").GetComponent<Text>().fontSize);
        Assert.Null(Go("PlayLabel").GetComponent<Outline>());
    }

    [Fact]
    public void Job20_Localized_text()
    {
        PlayerPrefs.SetInt("language", (int)Languages.RU);
        Open();

        // With Russian chosen, the key "play" gives its Russian text, and a key with no entry
        // leaves the last text in place.
        Go("PlayLabel").GetComponent<LANRIDORTextLocalizator>().TextKey = "play";
        Assert.Equal("Играть", Text("PlayLabel"));
        Go("PlayLabel").GetComponent<LANRIDORTextLocalizator>().TextKey = "unknown";
        Assert.Equal("Играть", Text("PlayLabel"));
    }

    [Fact]
    public void Job21_Age_dependent_plugins()
    {
        Open();
        Assert.DoesNotContain("Android", Log);

        string keys = Path.Combine(System.AppContext.BaseDirectory, "Resources", "SDKInfo.txt");
        string shipped = File.ReadAllText(keys);
        // Writes an id and secret into the shipped SDKInfo.txt, reloads the Menu and goes to the
        // game and back before the finally block restores the file.
        File.WriteAllText(keys, "tamocoapiid=id1\ntamocoapisecret=secret1\n");
        try
        {
            Reset("Menu");
            Open();
            Find<MenuManager>().PlayGame();
            Wait(Shell.Frame);
            Find<GameManager>().MainMenu();
            Wait(Shell.Frame);
        }
        finally
        {
            File.WriteAllText(keys, shipped);
        }
        Assert.Contains("Android: co.tamo.proximity.ProximityServiceManager.setApiIdAndSecret(com.unity3d.player.UnityPlayer.currentActivity, id1, secret1)", Log);
        // Split gives two parts for one match, so onApplicationCreate must be logged exactly once,
        // even though the menu loaded again.
        Assert.Equal(2, Log.Split("onApplicationCreate").Length);
    }

    [Fact]
    public void Job22_Network()
    {
        Open();
        MELTALOR.Network network = MELTALOR.Network.Instance;

        Find<MenuManager>().PlayGame();
        Wait(Shell.Frame);
        Find<GameManager>().MainMenu();
        Wait(Shell.Frame);

        // The Network instance is expected to survive the round trip as the only one, and
        // IsConnected to agree with the stub's reachability check.
        Assert.Same(network, MELTALOR.Network.Instance);
        Assert.Single(Object.FindObjectsOfType<MELTALOR.Network>());
        Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), MELTALOR.Network.IsConnected());
    }

    [Fact]
    public void Job24_Recipe_names()
    {
        DB_Helper helper = ScriptableObject.CreateInstance<DB_Helper>();
        helper.recipesNames = new[] { "car_city", "car_rally" };

        Assert.Equal("car_rally", helper.GetName(1));
        // An index past the two names, here 2, gives an empty string.
        Assert.Equal("", helper.GetName(2));
    }
}

public class TestScreenJobs : Scene
{
    /// <summary>
    /// Passes the scene name TestAds to the base class, so Open works on that screen rather than
    /// the Menu.
    /// </summary>
    public TestScreenJobs() : base("TestAds")
    {
    }

    [Fact]
    public void Job23_Test_screen()
    {
        Open();

        Assert.Contains("Не загружены данные по Crosspromo и Youtube", Text("Characters"));
        Assert.Contains("Загружены данные из <b>файла</b>", Text("Characters"));
        Assert.Contains("1 - Bob (42) <color=red>60</color>", Text("Characters"));
        Assert.False(Go("LoadingPanel").activeSelf);
        // Reward replaces the screen text with a single line; Restart shows the loading text again
        // after a frame.
        Find<TestAds>().Reward();
        Assert.Equal("Reward\n", Text("Characters"));
        Find<TestAds>().Restart();
        Wait(Shell.Frame);
        Assert.Equal("Загрузка данных..\n", Text("Characters"));
    }
}
