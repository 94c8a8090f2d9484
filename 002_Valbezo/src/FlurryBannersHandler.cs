using System;

/// <summary>
/// Flurry banners of the game.
/// </summary>
public static class FlurryBannersHandler
{
    public static void createBanner(int width, int height, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, bool show)
    {
        throw new NotImplementedException();
    }
}
