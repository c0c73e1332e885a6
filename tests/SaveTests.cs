/*
 * Checks what survives Program.Start's rebuild on the same PlayerPrefs file: bought flags, the zoo
 * level and its price, and money. Also checks the debug console's money and clear commands and the
 * reward payouts. ZooEntry finds the shop's single active zoo-level entry each time it is read, so
 * it reflects the window after a rebuild.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZalbeTro.GameManager;
using ZalbeTro.Save;

public class SaveTests
{
    static SkillItemObject ZooEntry => WindowManager.GetWindow(WindowType.Shop)
        .GetComponentsInChildren<SkillItemObject>(true).Single(e => e.gameObject.activeSelf);

    [Fact]
    public void BoughtFlagsUpgradeLevelsAndMoneySurviveARebuild()
    {
        Play.Begin(nameof(BoughtFlagsUpgradeLevelsAndMoneySurviveARebuild));
        Play.NewGame();
        Program.Execute("addmoney 600");
        Moves.Go("Game", "Shop");
        Moves.Go("Shop", "Buy", "Lion");
        Moves.Go("Shop", "Upgrade", "Zoo level");
        // 600 minus 300 for the Lion and 250 for the upgrade leaves 50.
        Assert.Equal(50, Play.Money);

        Program.Start(); // the scene built again on the same PlayerPrefs
        Assert.Equal(50, Play.Money);
        // After the rebuild, the Lion in generalPool is bought and selected and the Lioness is
        // not. Level 2 opens location 1 but not location 2.
        Unit lion = Play.Game.generalPool.Single(u => u.itemName == "Lion");
        Assert.True(lion.isBuy && lion.isSelected);
        Assert.False(Play.Game.generalPool.Single(u => u.itemName == "Lioness").isBuy);
        Assert.Equal("2/3 600", ZooEntry.levelText.text + " " + ZooEntry.costText.text);
        Moves.Start("Continue");
        Assert.True(Moves.LocationOn(1));
        Assert.False(Moves.LocationOn(2));
        Moves.Go("Game", "Pause");
        Moves.Go("Pause", "Menu");
        Moves.Start("NewGame"); // a new zoo is back at level 1
        Assert.Equal("1/3 250", ZooEntry.levelText.text + " " + ZooEntry.costText.text);
        Assert.False(Moves.LocationOn(1));
    }

    [Fact]
    public void DebugConsoleAddsAndSavesMoneyAndClearsTheSave()
    {
        Play.Begin(nameof(DebugConsoleAddsAndSavesMoneyAndClearsTheSave));
        Program.Execute("addmoney 250");
        Assert.Equal(250, Play.Money);
        Assert.Equal("250", ConcreteMenuManager.Instance.currText[0].text);
        Program.Start(); // the scene built again on the same PlayerPrefs
        Assert.Equal(250, Play.Money);

        GamePlayController game = Play.Game;
        // clearprefs rebuilds the scene on the main menu, destroying the old controller. It also
        // zeroes the money and removes the saveCell key.
        Program.Execute("clearprefs");
        Program.Wait(1);
        Assert.True(game == null);
        Assert.Equal("MainMenu", Moves.On);
        Assert.Equal(0, Play.Money);
        Assert.False(PlayerPrefs.HasKey("saveCell"));
    }

    [Fact]
    public void RewardPaysTheRemoteConfigValueAndSavesIt()
    {
        Play.Begin(nameof(RewardPaysTheRemoteConfigValueAndSavesIt));
        // Reward 2 pays 100, which reads back after a rebuild.
        ConcreteMenuManager.Instance.AddRewardMoney(2);
        Assert.Equal(100, Play.Money);
        Program.Start(); // the scene built again on the same PlayerPrefs
        Assert.Equal(100, Play.Money);
    }

    [Fact]
    public void MoneyClampsAtZeroAndAnUnknownRewardPaysNothing()
    {
        Play.Begin(nameof(MoneyClampsAtZeroAndAnUnknownRewardPaysNothing));
        Program.Execute("addmoney 30");
        // Reward 9 has no remote config key, so it logs that and leaves the 30 unchanged.
        ConcreteMenuManager.Instance.AddRewardMoney(9);
        Assert.Equal(30, Play.Money);
        Assert.Contains("Remote config has no key reward9", Play.Log.ToString());
        // Taking 50 from 30 clamps to 0, and the saved currency is 0 as well.
        Program.Execute("addmoney -50");
        Assert.Equal(0, Play.Money);
        Assert.Equal(0, SaveManager.Instance.saveCell.currency);
    }
}
