/*
 * Covers the scene from boot through new game, Continue and reset, reading windows, shop entries
 * and locations off the live scene. Moves holds the player steps that the menu and save tests
 * share: Go clicks and waits a second, On names the active windows, and Start passes through
 * SetFlagLoad. Program.Start rebuilds the scene on the same PlayerPrefs file, so whatever is read
 * back after it came from the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZalbeTro.GameManager;

/// <summary>The player's moves that the menu and save tests repeat.</summary>
static class Moves
{
    public static void Go(string window, string button, string label = null)
    {
        // The click is asserted before the wait, so a missing window or button fails here rather
        // than at a later check.
        Assert.True(Program.Click(window, button, label));
        Program.Wait(1);
    }

    /// <summary>The windows on screen, in the scene's order.</summary>
    public static string On => string.Join(",", WindowManager.Instance.windows
        .Where(w => w.gameObject.activeInHierarchy).Select(w => w.windowType));

    /// <summary>From the main menu of a zoo with a save: Start, then SetFlagLoad's choice.</summary>
    public static void Start(string choice)
    {
        // With a save present, Start opens SetFlagLoad alone. After the choice, Go's one second
        // plus this one give two seconds in all.
        Go("MainMenu", "Start");
        Assert.Equal("SetFlagLoad", On);
        Go("SetFlagLoad", choice);
        Program.Wait(1);
    }

    /// <summary>
    /// Reads whether the loc object of the i-th location prefab's Location component is active.
    /// Index 0 is the zoo's first location.
    /// </summary>
    public static bool LocationOn(int i) => Play.Game.locationPrefabs[i].GetComponent<Location>().loc.activeSelf;
}

public class BootTests
{
    /// <summary>
    /// Searches inactive children as well, then keeps only entries whose own object is active. The
    /// result is "name=cost" pairs joined by spaces.
    /// </summary>
    static string Entries(WindowType type) => string.Join(" ", WindowManager.GetWindow(type)
        .GetComponentsInChildren<ShopItemObject>(true).Where(e => e.gameObject.activeSelf)
        .Select(e => e.nameText.text + "=" + e.costText.text));

    [Fact]
    public void BootBuildsTheShopFromTheSheetsAndShowsTheMainMenu()
    {
        Play.Begin(nameof(BootBuildsTheShopFromTheSheetsAndShowsTheMainMenu));
        Assert.Equal("MainMenu", Moves.On);
        // The young ones cost 0 in Unit.csv and get no entry.
        Assert.Equal("Lion=300 Lioness=300 Zebra=150 Zebra mare=150", Entries(WindowType.Shop));
        Assert.Equal("Meat=30 Hay=15", Entries(WindowType.FoodUI));
        // The shop has exactly one active skill entry, the zoo level.
        SkillItemObject zoo = WindowManager.GetWindow(WindowType.Shop)
            .GetComponentsInChildren<SkillItemObject>(true).Single(e => e.gameObject.activeSelf);
        Assert.Equal("Zoo level 1/3 250", zoo.nameText.text + " " + zoo.levelText.text + " " + zoo.costText.text);
    }

    [Fact]
    public void NewGameOpensTheFirstLocationAndBringsOneLovingAnimalAfterASecond()
    {
        Play.Begin(nameof(NewGameOpensTheFirstLocationAndBringsOneLovingAnimalAfterASecond));
        // The 40 added here reads 0 after Start, so a new game resets the money.
        Program.Execute("addmoney 40");
        Program.Click("MainMenu", "Start");
        // At 0.9 s the Game window is up but no animal exists yet. By 1.4 s exactly one has come.
        Program.Wait(0.9f);
        Assert.Equal("Game", Moves.On);
        Assert.Empty(Play.Game.unitObjects);
        Program.Wait(0.5f);
        Unit animal = Assert.Single(Play.Game.unitObjects).unitBase;
        Assert.NotNull(animal.GetSkillByName("Love"));
        Assert.Equal(0, Play.Money);
        Assert.Equal(1, ShopManager.Instance.GetSkillByName("ZooLvl").CurrentValue);
        Assert.True(Moves.LocationOn(0));
        Assert.False(Moves.LocationOn(1));
    }

    [Fact]
    public void ContinueBringsBackTheSaveAndNewGameResetsIt()
    {
        Play.Begin(nameof(ContinueBringsBackTheSaveAndNewGameResetsIt));
        Play.NewGame();
        Program.Execute("addmoney 100");
        // Taps at (-8, -8) and (8, -8) open each feeder's food window and buy Meat there. Two
        // Meats at 30 take 100 down to 40, so money above 40 means an income payout, which saves.
        foreach (int x in new[] { -8, 8 })
        {
            Program.Tap(x, -8);
            Program.Wait(1);
            Moves.Go("FoodUI", "Buy", "Meat");
        }
        // Until the income's timer runs out: the animals and feeders are saved.
        Play.WaitUntil(() => Play.Money > 40, 40);
        float money = Play.Money;
        float[] feeders = Play.Game.eatPoints.Select(e => e.Value).ToArray();
        string name = Play.Game.unitObjects[0].unitBase.unitName;
        Assert.True(money > 40);

        Program.Start(); // the scene built again on the same PlayerPrefs
        // After the rebuild there are no animals until Continue loads them.
        Assert.Empty(Play.Game.unitObjects);
        Moves.Start("Continue");
        Assert.Equal("Game", Moves.On);
        Assert.Equal(money, Play.Money);
        Assert.Equal(name, Assert.Single(Play.Game.unitObjects).unitBase.unitName);
        // At least one feeder holds 10 after the Meat buys, and all feeder values come back in the
        // same order.
        Assert.Contains(10, feeders);
        Assert.Equal(feeders, Play.Game.eatPoints.Select(e => e.Value));

        UnitObject loaded = Play.Game.unitObjects[0];
        Moves.Go("Game", "Pause");
        Moves.Go("Pause", "Menu");
        // A new game from the menu sets money to 0 and destroys the loaded animal, so Unity's ==
        // reports it as null.
        Moves.Start("NewGame");
        Assert.Equal(0, Play.Money);
        Assert.True(loaded == null);
        UnitObject last = Assert.Single(Play.Game.unitObjects);

        // Sold to the last animal, the zoo is saved empty at the next payout.
        Program.Tap(last.transform.position.x, last.transform.position.z);
        Program.Wait(0.5f);
        Moves.Go("InfoUI", "Sell");
        money = Play.Money;
        // The sale changes the money. Waiting for a further change waits for the next payout,
        // which saves the empty zoo before the rebuild.
        Play.WaitUntil(() => Play.Money != money, 40);
        Program.Start();
        Moves.Start("Continue");
        Assert.Empty(Play.Game.unitObjects);
    }

    [Fact]
    public void ContinueWithLiveAnimalsKeepsThemInsteadOfLoadingAgain()
    {
        Play.Begin(nameof(ContinueWithLiveAnimalsKeepsThemInsteadOfLoadingAgain));
        Play.NewGame();
        Program.Wait(40);
        UnitObject animal = Assert.Single(Play.Game.unitObjects);
        Moves.Go("Game", "Pause");
        Moves.Go("Pause", "Menu");
        Moves.Start("Continue");
        // Assert.Same requires the very same object, not a copy loaded again.
        Assert.Same(animal, Assert.Single(Play.Game.unitObjects));
    }
}
