namespace ZalbeTro.GameManager
{
    /// <summary>
    /// How Window.Show brings a window in.
    /// </summary>
    public enum AnimTypeShow
    {
        FadeIn,
        FadeInPop,
        FadeInSlideDown
    }
}
