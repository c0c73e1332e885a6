/*
 * Covers buying animals up to a full zoo, zoo upgrades and their prices, feeders filled with food
 * and emptied by a hungry animal, and income timing. OpenShop starts a new game, adds money and
 * opens the shop. Buy clicks a window's Buy button count times within one frame, asserting each
 * click lands, and only then waits. Money is read through Play.Money.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalbeTro.GameManager;

/// <summary>Jobs 6, 7, 8 and 10: buying animals, upgrading the zoo, feeders and income.</summary>
public class ShopTests
{
    static void OpenShop(int money)
    {
        Play.NewGame();
        Program.Execute("addmoney " + money);
        Program.Click("Game", "Shop");
        Program.Wait(0.5f);
    }

    static void Buy(string window, string label, int count = 1)
    {
        for (int i = 0; i < count; i++) Assert.True(Program.Click(window, "Buy", label));
        Program.Wait(0.5f);
    }

    [Fact]
    public void BuyingAnAnimalSpawnsItUntilTheZooIsFull()
    {
        Play.Begin(nameof(BuyingAnAnimalSpawnsItUntilTheZooIsFull));
        // 450 is one Zebra at 150 plus one Lion at 300.
        OpenShop(450);
        Buy("Shop", "Zebra");
        Assert.Equal("Zebra", Play.Game.unitObjects[1].unitBase.itemName);
        Assert.Equal(300, Play.Money);
        Buy("Shop", "Lion"); // the exact price is enough
        Assert.Equal(0, Play.Money);
        // The young ones, free and without an entry, come between them in the pool: the bought
        // Zebra's own entry offers Select.
        Assert.Equal("Zebra", string.Join(",", WindowManager.GetWindow(WindowType.Shop).GetComponentsInChildren<ShopItemObject>()
            .Where(e => e.selectBtn.gameObject.activeSelf).Select(e => e.nameText.text)));
        // With 0 money the extra Zebra opens NoMoney and the count stays at 3.
        Buy("Shop", "Zebra");
        Assert.True(Play.Shows(WindowType.NoMoney));
        Assert.Equal(3, Play.Game.unitObjects.Count);

        Program.Execute("addmoney 600");
        // 600 would pay for four Zebras at 150, but only three spawn. That makes six animals, each
        // with a distinct name, and leaves 600 - 450 = 150.
        Buy("Shop", "Zebra", 4); // in one frame: the fourth finds the zoo full and is not charged
        Assert.Equal((6, 150f), (Play.Game.unitObjects.Count, Play.Money));
        Assert.Equal(6, Play.Game.unitObjects.Select(u => u.unitBase.unitName).Distinct().Count());
        Assert.True(Play.Shows(WindowType.Shop));
        Assert.False(Program.Click("Shop", "Buy", "Lion"));
    }

    [Fact]
    public void UpgradingTheZooRaisesItsLevelAndPrice()
    {
        Play.Begin(nameof(UpgradingTheZooRaisesItsLevelAndPrice));
        OpenShop(400);
        // The entry is kept because its texts update in place after each upgrade.
        SkillItemObject entry = WindowManager.GetWindow(WindowType.Shop).GetComponentsInChildren<SkillItemObject>()[0];
        Assert.True(Program.Click("Shop", "Upgrade"));
        // 400 - 250 = 150. Level 2 costs 600, which 150 cannot pay.
        Assert.Equal(150, Play.Money);
        Assert.Equal(2, ShopManager.Instance.GetSkillByName("ZooLvl").CurrentValue);
        Assert.Equal(("2/3", "600"), (entry.levelText.text, entry.costText.text));
        Program.Click("Shop", "Upgrade");
        Program.Wait(0.5f);
        Assert.True(Play.Shows(WindowType.NoMoney));
        Assert.Equal(150, Play.Money);

        // The level sets how slowly the animals' Happy falls, applied at a spawn.
        Buy("Shop", "Zebra");
        // The Zebra takes the money to 0. Every unit's Happy cooldown is 20 at level 2, compared
        // with 10 at level 1 in the skill timing test.
        Assert.All(Play.Game.unitObjects, u => Assert.Equal(20, u.unitBase.GetSkillByName("Happy").cdTime));

        Program.Execute("addmoney 700");
        Program.Click("Shop", "Upgrade");
        Program.Wait(0.1f);
        // 0 + 700 - 600 = 100. Level 3 of 3 hides the upgrade button.
        Assert.Equal(100, Play.Money);
        Assert.Equal("3/3", entry.levelText.text);
        Assert.False(entry.upgradeBtn.gameObject.activeSelf);
    }

    [Fact]
    public void FoodBoughtForAFeederIsEatenByAHungryAnimal()
    {
        Play.Begin(nameof(FoodBoughtForAFeederIsEatenByAHungryAnimal));
        Play.NewGame();
        EatPoint feeder = Play.Game.GetFeedById(0);
        Stat hunger = Play.Game.unitObjects[0].unitBase.GetStatByName("Hunger");
        // The tap at (-8, -8) opens feeder 0's food window. Hay costs 15, so with no money it
        // opens NoMoney and the feeder stays at 0.
        Program.Tap(-8, -8);
        Program.Wait(0.5f);
        Assert.True(Play.Shows(WindowType.FoodUI));
        Buy("FoodUI", "Hay");
        Assert.True(Play.Shows(WindowType.NoMoney));
        Assert.Equal(0, feeder.Value);

        Program.Execute("addmoney 15");
        Buy("FoodUI", "Hay");
        // Hay fills the feeder to 5 and closes the window. A tap on a filled feeder does not
        // reopen it.
        Assert.Equal((5f, 0f), (feeder.Value, Play.Money));
        Assert.True(Play.Shows(WindowType.Game) && !Play.Shows(WindowType.FoodUI));
        Program.Tap(-8, -8);
        Program.Wait(0.5f);
        Assert.False(Play.Shows(WindowType.FoodUI));

        // The animal empties the feeder within 30 s and ends with Hunger at its maximum.
        Play.WaitUntil(() => feeder.Value <= 0, 30);
        Assert.Equal((0f, hunger.maxValue), (feeder.Value, hunger.GetValue()));

        // A full animal leaves the next feeder alone, and comes for it once hungry again.
        Program.Execute("addmoney 15");
        Program.Tap(8, -8);
        Program.Wait(0.5f);
        Buy("FoodUI", "Hay");
        EatPoint next = Play.Game.GetFeedById(1);
        Assert.Equal(5, next.Value);
        // Each frame that Hunger stays full, up to 30 s, the second feeder must still be free.
        // After that it is emptied within a further 30 s.
        for (float end = Time.time + 30; hunger.isMax() && Time.time < end; Program.Wait(Program.FrameTime))
            Assert.True(next.isFree);
        Program.Wait(30);
        Assert.Equal(0, next.Value);
    }

    [Fact]
    public void IncomeIsPaidOnlyInTheGameWhenTheTimerRunsOut()
    {
        Play.Begin(nameof(IncomeIsPaidOnlyInTheGameWhenTheTimerRunsOut));
        Play.NewGame();
        Program.Click("Game", "Shop");
        // 45 s spent in the shop pays nothing.
        Program.Wait(45);
        Assert.Equal(0, Play.Money);
        Program.Click("Shop", "Back");
        Program.Wait(0.5f);
        Program.Click("MainMenu", "Start");
        Program.Wait(0.5f);
        Program.Click("SetFlagLoad", "Continue");

        UnitObject animal = Play.Game.unitObjects.Single();
        Stat happy = animal.unitBase.GetStatByName("Happy");
        string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
        // The save file does not name the animal until the payout saves it.
        Assert.DoesNotContain(animal.unitBase.unitName, File.ReadAllText(prefs));
        float start = Time.time;
        // Happy is held at its maximum every frame until money arrives, up to 60 s. The payout
        // lands between 20 and 40 s in.
        while (Play.Money == 0 && Time.time - start < 60)
        {
            happy.SetValue(happy.maxValue);
            Program.Wait(Program.FrameTime);
        }
        Assert.InRange(Time.time - start, 20, 40);
        // 10 + (int)(1 happy animal * happyK 0.5 / 2 * 10)
        Assert.Equal(12, Play.Money);
        // After the payout the file names the animal, so the payout also saved the zoo.
        Assert.Contains(animal.unitBase.unitName, File.ReadAllText(prefs));
    }
}
