using System;

/// <summary>
/// MoPub ads, reached from the debug console.
/// </summary>
public static class MoPubAdsDebugFacade
{
    // No MoPub driver is built in: the caller is told the ads are not activated
    public static void Activate(MoPubSetting setting, Action<bool> onActivated)
    {
        UnityEngine.Debug.Log("MoPub: no driver for banner " + setting.bannerID);
        if (onActivated != null)
        {
            onActivated(false);
        }
    }
}
