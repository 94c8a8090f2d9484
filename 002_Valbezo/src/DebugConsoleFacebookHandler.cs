using System;

/// <summary>
/// Facebook web dialogs opened from the debug console.
/// </summary>
public static class DebugConsoleFacebookHandler
{
    public static void WebDialogFeed(string caption, string link, string description)
    {
        throw new NotImplementedException();
    }

    public static void WebDialogAppRequest(string message, string link, string title)
    {
        throw new NotImplementedException();
    }
}
