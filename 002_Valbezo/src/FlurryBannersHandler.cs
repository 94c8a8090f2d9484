/// <summary>
/// Flurry banners of the game.
/// </summary>
public static class FlurryBannersHandler
{
    public const string kBannerAdSpace = "BANNER_MAIN";

    /// <summary>
    /// Shown at once when asked: the plug-in fetches and displays an ad in the banner space.
    /// </summary>
    public static void createBanner(int width, int height, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, bool show)
    {
        if (show)
        {
            FlurryAds.fetchAndDisplayAdForSpace(kBannerAdSpace, shown => debug.Log("Flurry banner " + width + "x" + height + " " + horizontalAlignment + "/" + verticalAlignment + " shown: " + shown));
        }
    }
}
