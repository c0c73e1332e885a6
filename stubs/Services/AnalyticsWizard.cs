// Stands in for the analytics SDK's report calls: each report is one log line instead of a send.
using AnalyticsPack;
using UnityEngine;

public class AnalyticsWizard
{
    public static AnalyticsWizard Instance { get; } = new AnalyticsWizard();

    public void TapCrosspromo() => Report(nameof(TapCrosspromo));
    public void TapYouTube() => Report(nameof(TapYouTube));
    public void TapMoreGames() => Report(nameof(TapMoreGames));
    public void TapRateGame() => Report(nameof(TapRateGame));
    public void TapPrivacyPolicy() => Report(nameof(TapPrivacyPolicy));
    public void TapShop() => Report(nameof(TapShop));
    public void TapMainMenu() => Report(nameof(TapMainMenu));
    public void TapPause() => Report(nameof(TapPause));
    public void TapPlayGame() => Report(nameof(TapPlayGame));
    public void TapResume() => Report(nameof(TapResume));
    public void TapLevels() => Report(nameof(TapLevels));
    public void NoMoney() => Report(nameof(NoMoney));
    public void StartLevel(int level, int n) => Report(nameof(StartLevel), level, n);
    public void BuyItem(int a, int id) => Report(nameof(BuyItem), a, id);
    public void BuyUpgrade(int a, int id, float n) => Report(nameof(BuyUpgrade), a, id, n);

    public void SetMenu(Menu menu)
    {
        Analytics.Instance.PrevMenu = Analytics.Instance.CurrentMenu;
        Analytics.Instance.CurrentMenu = menu;
    }

    public Menu GetMenu() => Analytics.Instance.CurrentMenu;

    private static void Report(string name, params object[] values) =>
        Debug.Log($"Analytics: {name} {string.Join(" ", values)}".TrimEnd());
}
