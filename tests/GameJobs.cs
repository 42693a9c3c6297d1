/*
 * Plays the Game scene and checks orders, crafting, sending, the recipe panel, mission end,
 * buttons, movement, sound and ads. Each test starts with Play, moves simulated time on with Wait
 * and then reads scene objects, UI labels, sprite names and private fields. The waits sit just
 * before or just after the moment an effect is expected, so a change to the game's timings shows
 * up here first. Static state such as PlayerPrefs, Time.timeScale and AudioListener.pause is set
 * or read through the stubs, and the log is searched for the lines the stubs write.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the Game scene, one test a job. The workshop stands in a row: the wheel storage at
/// x 0, the engine storage at 3, the workbench at 6, the paint booth at 9, the lift at 12 and the
/// order table at 15.
/// </summary>
public class GameJobs : Scene
{
    [Fact]
    public void Job10_Orders()
    {
        // The first order is expected between 4.8 s and 5.2 s of play: there is none after 4.8 s
        // and one 0.4 s later.
        Play(0);
        OrderManager orders = Find<OrderManager>();
        Wait(4.8f);
        Assert.Empty(orders.orders);
        Wait(0.4f);

        Assert.Equal("car_city", orders.orders[0].ingridientName);
        Assert.Equal("car_city", Sprite("Icon"));
        Assert.Equal("80", Text("Time"));
        Assert.Equal("wheel_part(Clone)", Go("wheel_place").transform.GetChild(0).name);
        // Only a wheel reaches the lift, so the car stays unfinished and the order can run out.
        UseAt("WheelStorage");
        UseAt("Lift");
        // After the full 80 s the order is expected to count as failed, with the lift's private
        // slots list cleared and the dummy car removed.
        Wait(80);
        Assert.Equal(1, orders.failedOrders);
        Assert.Empty(Field<List<string>>(Go("Lift").GetComponent<Instrument>(), "slots"));
        Assert.Null(Go("car_city_dummy(Clone)"));
        Wait(5.5f);
        Assert.Single(orders.orders);
        // Calls SyncSlots directly with "nothing" in the second place; the test expects a wheel
        // model under Place1 and no child at all under Place2.
        Go("Lift").GetComponent<CarLiftVisualization>().SyncSlots(new List<string> { "wheel", "nothing" }, 0);
        Assert.Equal("wheel(Clone)", Go("Place1").transform.GetChild(0).name);
        Assert.Equal(0, Go("Place2").transform.childCount);
    }

    [Fact]
    public void Job11_Crafting()
    {
        Play(1);
        Find<PlayerController>().transform.position = new Vector3(3, 0, 0);
        Go("EngineStorageCanvas").GetComponent<IngridientCanvas>().TakeIngridient(0);
        Assert.Equal("engine", InHands());
        UseAt("Workbench");
        Assert.Null(InHands());
        Assert.True(Go("WorkbenchCanvas").transform.GetChild(3).gameObject.activeSelf);

        Go("WorkbenchCanvas").GetComponent<IngridientCanvas>().TakeIngridient(0);
        Assert.Equal("engine", InHands());
        // The engine goes back on the workbench and cooking starts; the menu tests expect the
        // tuned engine to take 3 s.
        UseAt("Workbench");
        Go("WorkbenchCanvas").GetComponent<IngridientCanvas>().CookButton();
        Wait(1);
        // One second in, the bar is expected at 2.1 / 3.1, about 0.68, to two decimal places; 2.2
        // s later, 3.2 s in all, the tuned engine should be in hand.
        Assert.Equal(2.1f / 3.1f, Field<UnityEngine.UI.Image>(Go("WorkbenchCanvas").GetComponent<IngridientCanvas>(), "progressBarImage").fillAmount, 2);
        Wait(2.2f);
        Assert.Equal("tuned_engine", InHands());
    }

    [Fact]
    public void Job12_Sending()
    {
        Play(2);
        // After the first order arrives, a wheel spends 2.2 s in the paint booth before going on
        // the lift, and an engine gets 3.2 s on the workbench before joining it.
        Wait(5.1f);
        UseAt("WheelStorage");
        UseAt("PaintBooth");
        Wait(2.2f);
        UseAt("PaintBooth");
        UseAt("Lift");
        UseAt("EngineStorage");
        UseAt("Workbench");
        UseAt("Workbench");
        Wait(3.2f);
        UseAt("Lift");
        Wait(4.2f);
        Assert.True(Go("Highlight").activeSelf);

        // Sending at the order table completes the order, adds the reward and tip to the sums,
        // switches the highlight off and clears the static send flag.
        UseAt("OrderTable");

        OrderManager orders = Find<OrderManager>();
        Assert.Equal(1, orders.completedOrders);
        Assert.Equal(150, orders.rewardSum);
        Assert.Equal(37, orders.tipSum);
        Assert.False(Go("Highlight").activeSelf);
        Assert.False(OrderTable.OrderNeedToBeSent);
    }

    [Fact]
    public void Job13_Recipe_panel()
    {
        Play(1);
        Wait(5.1f);

        Go("OrderButton(Clone)").GetComponent<OrderButton>().ShowReceipt();
        Wait(1);

        Assert.Equal("Rally car", Text("Name"));
        Assert.False(Go("Rows").transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.Equal("workbench", Go("Rows").transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("100", Text("Time"));
        Find<GameManager>().CloseReceiptPanel();
        Wait(1.5f);
        Assert.True(Go("GamePanel").activeSelf);
        Assert.Equal("99", Go("OrderButton(Clone)").transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void Job14_Mission_end()
    {
        Play(0);
        Wait(5.1f);
        // One check-in of car_city, followed by 90 s, runs the mission to its end.
        Find<OrderManager>().CheckInOrders("car_city");
        Wait(90);

        Assert.True(Go("WinLosePanel").activeSelf);
        Assert.Equal("Win", Text("Title"));
        Assert.Equal("star_on", Sprite("Star2"));
        Assert.Equal("star_off", Sprite("Star3"));
        // Total is income plus tips minus penalty, 60 + 15 - 3 = 72, and Money is the starting 500
        // plus 72, which gives 572.
        Assert.Equal("60 coins", Text("Income"));
        Assert.Equal("15 coins", Text("Tips"));
        Assert.Equal("3 coins", Text("Penalty"));
        Assert.Equal("72 coins", Text("Total"));
        Assert.Equal("572", Text("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission1"));
        Assert.Equal(2, PlayerPrefs.GetInt("missionStars0"));
    }

    [Fact]
    public void Job15_Game_buttons()
    {
        PlayerPrefs.SetInt("receipt0", 1);
        Play(100);
        GameManager game = Find<GameManager>();
        // The first ButtonPause shows the pause panel and sets timeScale to 0; the second brings
        // back the game panel.
        game.ButtonPause();
        Assert.True(Go("PausePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        game.ButtonPause();
        Assert.True(Go("GamePanel").activeSelf);

        Wait(5.1f);
        Find<OrderManager>().orders[0].timeForOrder = 0;
        Wait(5.3f);
        Find<OrderManager>().CheckInOrders("car_city");
        // PlayNext is expected to start over with no orders and no completed count; 5.2 s later a
        // new car_city order can be checked in.
        game.PlayNext();
        Assert.Equal(0, Find<OrderManager>().completedOrders);
        Assert.Empty(Find<OrderManager>().orders);
        Wait(5.2f);
        Assert.True(Find<OrderManager>().CheckInOrders("car_city"));
        game.MissionEnded();
        Assert.Equal("0 coins", Text("Penalty"));
        game.OpenShop();
        Assert.True(Go("ShopPanel").activeSelf);

        OrderManager before = Find<OrderManager>();
        // A restart takes effect a frame later, so a new OrderManager object is expected.
        game.RestartGame();
        Wait(Shell.Frame);
        Assert.NotSame(before, Find<OrderManager>());
        // With mission set to 0, PlayNext after a restart is expected to open the shop panel
        // rather than another level.
        PlayerPrefs.SetInt("mission", 0);
        Find<GameManager>().RestartGame();
        Wait(Shell.Frame);
        Find<GameManager>().PlayNext();
        Assert.True(Go("ShopPanel").activeSelf);
        Find<GameManager>().MainMenu();
        Wait(Shell.Frame);
        Assert.NotNull(Find<MenuManager>());
    }

    [Fact]
    public void Job16_Player()
    {
        Play(0);
        PlayerController player = Find<PlayerController>();
        Find<UI_Game>().Pause();
        Go("Sensitivity").GetComponent<SensitiveSlider>().OnSliderChanged(2);
        Player.SetAxis("Horizontal", 1);
        Player.SetAxis("Mouse X", 1);
        Wait(1);
        Player.SetAxis("Mouse X", 0);
        // After one second with sensitivity 2 and both axes at 1, the test expects x 3 and a yaw
        // of 20 degrees, each to three decimal places.
        Assert.Equal(3, player.transform.position.x, 3);
        Assert.Equal(20, player.transform.localEulerAngles.y, 3);

        Player.SetAxis("Horizontal", 0);
        UseAt("EngineStorage");
        UseAt("Workbench");
        UseAt("Workbench");
        Player.SetAxis("Horizontal", 1);
        Wait(1);
        Assert.Equal(6, player.transform.position.x, 3);

        // The sensitivity of 2 is expected to survive a restart of the scene.
        Find<GameManager>().RestartGame();
        Wait(Shell.Frame);
        Assert.Equal(2, Find<PlayerController>().sensitivity);
    }

    [Fact]
    public void Job17_Sound()
    {
        Play(0);
        Assert.Contains("Sound: MenuMusic looped at volume 0.35", Log);

        Find<GameManager>().ButtonPause();
        // While the game is paused, AudioListener.pause makes the stub tag the line "(paused)";
        // after resuming, 0.5 is logged as the scale times the source volume of 1.
        AudioManager.PlaySound("buy");
        Assert.Contains("Sound: (paused) buy at volume 1", Log);
        Find<GameManager>().ButtonPause();
        AudioManager.PlaySound("win", 0.5f);
        Assert.Contains("Sound: win at volume 0.5", Log);
        AudioManager.PlaySound("horn");
        Assert.Contains("Warning: No sound named horn", Log);
    }

    [Fact]
    public void Job18_Ads_and_analytics()
    {
        Play(0);
        Wait(10.1f);
        Assert.Contains("Ad placement: aftermissionstart", Log);

        Find<GameManager>().ButtonPause();
        Find<GameManager>().ButtonPause();

        Assert.Contains("Ad placement: pause", Log);
        Assert.Contains("Event: Tap Resume PW", Log);
        Assert.Contains("Event: Start Mode Mission", Log);
    }
}
