/*
 * Drives missions, the shop and instruments through Scene's helpers and checks what follows.
 * Completed and failed orders set the stars, the title and the next mission's unlock. The time
 * used on an order sets its tip. Too few coins make purchases fail. Upgrades stop at their top
 * level. Instrument results burn, go to the slot or are refused.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Scene
{
    /// <summary>
    /// Fewer failures give more stars: 1 of 4 completed earns one star, 4 of 5 earns three. Mission
    /// 0 shows Win or Lose, and free mode shows a rating line.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 0, "Lose")]
    [InlineData(0, 1, 3, 1, "Win")]
    [InlineData(0, 4, 1, 3, "Win")]
    [InlineData(100, 1, 1, 2, "\tWell done!")]
    [InlineData(100, 1, 2, 1, "You could did it better")]
    public void Stars_follow_the_share_of_completed_orders_and_set_the_title(int mission, int completed, int failed, int stars, string title)
    {
        PlayerPrefs.SetInt("receipt0", 1);
        Play(mission);
        OrderManager orders = Find<OrderManager>();
        // The counters are set after the mission has loaded, so MissionEnded rates these numbers
        // without any order being played.
        orders.completedOrders = completed;
        orders.failedOrders = failed;

        Find<GameManager>().MissionEnded();

        // Counts the stars whose Image shows star_on.
        Assert.Equal(stars, new[] { 1, 2, 3 }.Count(i => Sprite("WinLosePanel/Star" + i) == "star_on"));
        Assert.Equal(title, Text("Title"));
        // The unlock key belongs to the next mission: for mission 0, mission1 becomes 1 only when
        // at least one star was earned.
        Assert.Equal(stars > 0 ? 1 : 0, PlayerPrefs.GetInt("mission" + (mission + 1)));
    }

    [Theory]
    [InlineData(60, 15)]
    [InlineData(40, 9)]
    [InlineData(20, 6)]
    [InlineData(10, 0)]
    public void Tips_fall_with_the_share_of_the_order_time_used(float timeLeft, int tip)
    {
        Play(0);
        Wait(5.1f);
        // Overwrites the first order's remaining time before it is served, which sets the tip it
        // pays.
        Find<OrderManager>().orders[0].timeForOrder = timeLeft;

        Assert.True(Find<OrderManager>().CheckInOrders("car_city"));

        // A single order served with 60 s left adds 15, and with 10 s left it adds nothing.
        Assert.Equal(tip, Find<OrderManager>().tipSum);
        // The same order cannot be served twice, so a matched order leaves the list.
        Assert.False(Find<OrderManager>().CheckInOrders("car_city"));
    }

    [Fact]
    public void Too_few_coins_open_the_no_money_panel_and_buy_nothing()
    {
        Open();
        ShopManager shop = OpenShop();
        // This leaves the 100 coins that the final assertion reads.
        Find<GameManager>().SpentMoney(400);

        shop.BuyItem(1);
        Assert.True(Go("NoMoneyPanel").activeSelf);
        Assert.False(shop.skins[1].isBought);
        // Hides the panel again, so the next assertion shows that the upgrade reopened it.
        Go("NoMoneyPanel").SetActive(false);
        shop.UpgradeLevelUp(0);

        Assert.True(Go("NoMoneyPanel").activeSelf);
        Assert.Equal(0, shop.upgradeBars[0].curLvl);
        Assert.Equal("100", Text("ShopMoney"));
    }

    [Fact]
    public void The_last_upgrade_level_hides_its_price_and_button()
    {
        // Starts bar 1 one level below its top level of 4.
        PlayerPrefs.SetInt("Upgrade1", 3);
        Open();
        ShopManager shop = OpenShop();

        shop.UpgradeLevelUp(1);

        Assert.Equal(4, shop.upgradeBars[1].curLvl);
        // The money ends at the same 100 that spending 400 leaves in the previous test.
        Assert.Equal("100", Text("ShopMoney"));
        Assert.False(shop.upgradeBars[1].slot.costText.gameObject.activeSelf);
        Assert.False(shop.upgradeBars[1].slot.upgradeButton.activeSelf);
        Assert.Equal("Mission time +60 s", shop.upgradeBars[1].slot.upgradeDescriptionText.text);
        // Even with 1100 coins, another level-up is refused and takes nothing.
        Find<GameManager>().AddMoney(1000);
        shop.UpgradeLevelUp(1);
        Assert.Equal(4, shop.upgradeBars[1].curLvl);
        Assert.Equal("1100", Text("ShopMoney"));
    }

    [Fact]
    public void A_result_left_in_a_burning_instrument_burns_and_can_be_taken_before()
    {
        Play(0);
        UseAt("WheelStorage");
        UseAt("PaintBooth");
        Wait(2.2f);
        Assert.Equal("painted_wheel", Sprite("PaintBoothCanvas/Slot1"));
        // Left in the booth for five more seconds, the painted wheel turns to burned.
        Wait(5);

        Assert.Equal("burned", Sprite("PaintBoothCanvas/Slot1"));
    }

    [Fact]
    public void A_result_goes_to_the_slot_when_the_player_is_away()
    {
        Play(0);
        UseAt("EngineStorage");
        UseAt("Workbench");
        UseAt("Workbench");
        // With the player moved away from the workbench, the finished part lands in slot 1 and the
        // hands stay empty.
        Find<PlayerController>().transform.position = Vector3.zero;
        Wait(3.2f);

        Assert.Null(InHands());
        Assert.Equal("tuned_engine", Sprite("WorkbenchCanvas/Slot1"));
    }

    [Fact]
    public void An_instrument_takes_only_the_parts_of_its_recipes()
    {
        Play(0);
        UseAt("WheelStorage");
        UseAt("Workbench");

        Assert.Equal("wheel", InHands());
        // The workbench has no recipe that uses a wheel, so the wheel stays in hand and the slot
        // stays empty.
        Assert.Equal("empty", Sprite("WorkbenchCanvas/Slot1"));
        UseAt("EngineStorage");
        // With the hands full, the engine storage gives nothing new.
        Assert.Equal("wheel", InHands());
    }
}
