// Stand-in for the Flurry ads plug-in: ad spaces and banner alignment. No ad is ever served.
using System;

public enum HorizontalAlignment
{
    MIDDLE
}

public enum VerticalAlignment
{
    MIDDLE
}

public static class FlurryAds
{
    public const string TAKEOVER_AD_FULL_APP = "TAKEOVER_AD_FULL_APP";

    public static void createTakeoverAd(string adSpace, bool fullScreen, int timeout)
    {
    }

    /// <summary>
    /// The stand-in has no ad to show: the callback gets false.
    /// </summary>
    public static void fetchAndDisplayAdForSpace(string adSpace, Action<bool> onDone)
    {
        if (onDone != null)
        {
            onDone(false);
        }
    }
}
