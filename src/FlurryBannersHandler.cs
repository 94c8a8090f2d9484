using System;

/// <summary>
/// Flurry banners of the game.
/// </summary>
public static class FlurryBannersHandler
{
    // The game's one banner, at the Flurry location
    public static void createBanner(int width, int height, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, bool show)
    {
        if (show)
        {
            Valbezo.Ads.Instance.ShowBanner("Flurry");
        }
    }
}
