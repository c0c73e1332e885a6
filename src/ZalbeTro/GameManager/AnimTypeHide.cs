namespace ZalbeTro.GameManager
{
    /// <summary>
    /// How Window.Hide takes a window out.
    /// </summary>
    public enum AnimTypeHide
    {
        FadeOut,
        FadeOutPop,
        FadeOutSlideUp
    }
}
