namespace ZalbeTro.GameManager
{
    /// <summary>
    /// The windows WindowManager opens by type; each Window names its own in windowType.
    /// </summary>
    public enum WindowType
    {
        MainMenu,
        Shop,
        Levels,
        GameMode,
        Difficult,
        Game,
        Pause,
        Settings,
        Licenses,
        RateUs,
        NoMoney,
        Win,
        Lose,
        PopupMap,
        SetFlagLoad,
        InfoUI,
        FoodUI
    }
}
