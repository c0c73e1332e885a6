/*
 * Walks the window graph with Step, which moves through Moves.Go and then compares the list of
 * active windows. It also checks which menu the analytics singleton records as current and
 * previous, and which lines it writes to the captured log. Menu and Analytics are aliases for that
 * package's types. Play.Log holds every line since Begin, so the checks use Contains,
 * DoesNotContain or a clear first.
 */
using UnityEngine;
using Xunit;
using ZalbeTro.GameManager;
using Menu = AnalyticsPack.Menu;
using Analytics = AnalyticsPack.Analytics;

public class MenuTests
{
    static void Step(string window, string button, string shown)
    {
        Moves.Go(window, button);
        Assert.Equal(shown, Moves.On);
    }

    [Fact]
    public void OverlaysPauseAndTheShopChainOpenAndCloseTheirWindows()
    {
        Play.Begin(nameof(OverlaysPauseAndTheShopChainOpenAndCloseTheirWindows));
        Step("MainMenu", "Options", "MainMenu,Settings");
        // Settings over the main menu lowers the main menu's CanvasGroup alpha, and closing
        // Settings restores it to 1.
        Assert.NotEqual(1, WindowManager.GetWindow(WindowType.MainMenu).GetComponent<CanvasGroup>().alpha);
        Step("Settings", "Close", "MainMenu");
        Assert.Equal(1, WindowManager.GetWindow(WindowType.MainMenu).GetComponent<CanvasGroup>().alpha);

        Play.NewGame();
        Step("Game", "Pause", "Game,Pause");
        Step("Pause", "Close", "Game");
        Step("Game", "Pause", "Game,Pause");
        // Closing Settings opened from Pause goes straight back to Game and leaves Pause closed
        // too.
        Step("Pause", "Options", "Game,Pause,Settings");
        Step("Settings", "Close", "Game");
        Step("Game", "Pause", "Game,Pause");
        Step("Pause", "Restart", "Game");

        // Shop replaces Game. Next runs Shop, Levels, GameMode, Difficult; Back runs the same
        // chain in reverse, and Back from Shop lands on the main menu.
        Step("Game", "Shop", "Shop");
        Step("Shop", "Next", "Levels");
        Step("Levels", "Next", "GameMode");
        Step("GameMode", "Next", "Difficult");
        Step("Difficult", "Back", "GameMode");
        Step("GameMode", "Back", "Levels");
        Step("Levels", "Back", "Shop");
        Step("Shop", "Back", "MainMenu");
        Moves.Start("Continue");
        Step("Game", "Pause", "Game,Pause");
        Step("Pause", "Menu", "MainMenu");

        // The old controller is kept so Unity's == can show it was destroyed when the Next chain
        // ends.
        GamePlayController game = Play.Game;
        Moves.Start("Continue");
        Moves.Go("Game", "Shop");
        foreach (string window in new[] { "Shop", "Levels", "GameMode", "Difficult" }) Moves.Go(window, "Next");
        // Scene 1 is built: a new controller without animals, on the main menu.
        Assert.True(game == null);
        Assert.Empty(Play.Game.unitObjects);
        Assert.Equal("MainMenu", Moves.On);
    }

    [Fact]
    public void AnalyticsReportTapsFollowTheMenusAndNoMoneyReturnsToTheShop()
    {
        Play.Begin(nameof(AnalyticsReportTapsFollowTheMenusAndNoMoneyReturnsToTheShop));
        // Each of the five buttons logs one line, in click order. RateUs is logged as TapRateGame.
        foreach (string button in new[] { "CrossPromo", "YouTube", "MoreGames", "RateUs", "PrivacyPolicy" })
            Program.Click("MainMenu", button);
        Assert.Contains("Analytics: TapCrosspromo\nAnalytics: TapYouTube\nAnalytics: TapMoreGames\n" +
            "Analytics: TapRateGame\nAnalytics: TapPrivacyPolicy\n", Play.Log.ToString());

        Play.NewGame();
        Assert.Equal(Menu.GameWindow, Analytics.Instance.CurrentMenu);
        Moves.Go("Game", "Pause");
        // Opening Pause moves GameWindow into PrevMenu.
        Assert.Equal((Menu.GameWindow, Menu.PauseWindow), (Analytics.Instance.PrevMenu, Analytics.Instance.CurrentMenu));
        Moves.Go("Pause", "Close");
        Moves.Go("Game", "Shop");
        Assert.Equal(Menu.ShopWindow, Analytics.Instance.CurrentMenu);
        // A Lion costs 300 and the money is 0, so NoMoney opens over Shop. Closing it makes Shop
        // current again.
        Moves.Go("Shop", "Buy", "Lion");
        Assert.Equal("Shop,NoMoney", Moves.On);
        Assert.Equal((Menu.ShopWindow, Menu.NoMoneyWindow), (Analytics.Instance.PrevMenu, Analytics.Instance.CurrentMenu));
        Moves.Go("NoMoney", "Close");
        Assert.Equal("Shop", Moves.On);
        Assert.Equal(Menu.ShopWindow, Analytics.Instance.CurrentMenu);
    }

    [Fact]
    public void AnalyticsBranchesOnTheWayIntoTheGameAndTheMenu()
    {
        Play.Begin(nameof(AnalyticsBranchesOnTheWayIntoTheGameAndTheMenu));
        Play.NewGame();
        // Booting on the main menu, a tap on it is not reported; a new game from it is a resume.
        Assert.DoesNotContain("TapMainMenu", Play.Log.ToString());
        Assert.DoesNotContain("TapPlayGame", Play.Log.ToString());
        Moves.Go("Game", "Pause");
        Moves.Go("Pause", "Menu");
        // Leaving for the main menu through Pause does log TapMainMenu.
        Assert.Contains("TapMainMenu", Play.Log.ToString());
        // Through SetFlagLoad (the Levels menu) the game is a level start.
        Moves.Start("Continue");
        // The three lines appear in this order, one after another.
        Assert.Contains("Analytics: TapLevels\nAnalytics: TapPlayGame\nAnalytics: StartLevel 1 -1\n", Play.Log.ToString());

        // NoMoney opened over the game (an animal's Feed without money) returns to the game.
        Program.Tap(Play.Game.unitObjects[0].transform.position.x, Play.Game.unitObjects[0].transform.position.z);
        Program.Wait(1);
        Moves.Go("InfoUI", "Feed");
        Assert.Equal(Menu.NoMoneyWindow, Analytics.Instance.CurrentMenu);
        // The log is cleared here so that TapResume can only come from closing NoMoney.
        Play.Log.GetStringBuilder().Clear();
        Moves.Go("NoMoney", "Close");
        Assert.Equal(Menu.GameWindow, Analytics.Instance.CurrentMenu);
        Assert.Contains("Analytics: TapResume", Play.Log.ToString());
    }
}
