using System;

/// <summary>
/// Millennial Media ads, reached from the debug console.
/// </summary>
public static class MillenialMediaAdsDebugFacade
{
    public static void setupMMAccount(string accountId)
    {
        throw new NotImplementedException();
    }

    public static void requestFullscreen(string apid, MMAdOptions options, string fallbackApid, Action<bool> onDone)
    {
        throw new NotImplementedException();
    }
}
