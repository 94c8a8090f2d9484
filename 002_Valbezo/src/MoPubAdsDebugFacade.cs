using System;

/// <summary>
/// MoPub ads, reached from the debug console.
/// </summary>
public static class MoPubAdsDebugFacade
{
    public static void Activate(MoPubSetting setting, Action<bool> onActivated)
    {
        throw new NotImplementedException();
    }
}
