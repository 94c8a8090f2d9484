using System;

/// <summary>
/// Millennial Media ads, reached from the debug console. No Millennial Media SDK is built in, so no
/// ad is served.
/// </summary>
public static class MillenialMediaAdsDebugFacade
{
    private static string _accountId;

    public static void setupMMAccount(string accountId)
    {
        _accountId = accountId;
    }

    public static void requestFullscreen(string apid, MMAdOptions options, string fallbackApid, Action<bool> onDone)
    {
        debug.Log("Millennial Media account " + _accountId + ": no fullscreen ad for " + apid + " within " + options.TimeOutInSeconds + " s");
        onDone(false);
    }
}
