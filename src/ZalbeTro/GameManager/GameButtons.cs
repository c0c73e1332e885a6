namespace ZalbeTro.GameManager
{
    /// <summary>
    /// Keys of Window.buttons, the buttons MenuManager wires by kind.
    /// </summary>
    public enum GameButtons
    {
        Start,
        Options,
        PrivacyPolicy,
        License,
        CrossPromo,
        YouTube,
        MoreGames,
        RateUs,
        Back,
        Next,
        Pause,
        ButtonMap,
        Close,
        Menu,
        Restart,
        Shop
    }
}
