using System;

/// <summary>
/// MoPub ads, reached from the debug console. No MoPub SDK is built in, so nothing is activated.
/// </summary>
public static class MoPubAdsDebugFacade
{
    public static void Activate(MoPubSetting setting, Action<bool> onActivated)
    {
        debug.Log("MoPub not available for banner " + setting.bannerID + ", interstitial " + setting.interstitialID + ", more apps " + setting.moreAppsID);
        if (onActivated != null)
        {
            onActivated(false);
        }
    }
}
