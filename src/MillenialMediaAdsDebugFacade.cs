using System;

/// <summary>
/// Millennial Media ads, reached from the debug console.
/// </summary>
public static class MillenialMediaAdsDebugFacade
{
    static string s_accountId;

    public static void setupMMAccount(string accountId)
    {
        s_accountId = accountId;
    }

    // No Millennial Media driver is built in: no fullscreen ad is shown
    public static void requestFullscreen(string apid, MMAdOptions options, string fallbackApid, Action<bool> onDone)
    {
        UnityEngine.Debug.Log("Millennial Media: no driver for account " + s_accountId);
        onDone(false);
    }
}
