/// <summary>
/// Facebook web dialogs opened from the debug console.
/// </summary>
public static class DebugConsoleFacebookHandler
{
    public static void WebDialogFeed(string caption, string link, string description)
    {
        // Both dialogs report their outcome to the debug console through ShowResult.
        FB.Feed(link: link, linkCaption: caption, linkDescription: description, callback: ShowResult);
    }

    public static void WebDialogAppRequest(string message, string link, string title)
    {
        // The link is sent as the request's data payload.
        FB.AppRequest(message, data: link, title: title, callback: ShowResult);
    }

    private static void ShowResult(FBResult result)
    {
        // A non-null Error means the dialog failed; otherwise the response text is logged.
        DebugConsole.LogMessage(result.Error != null ? "Facebook dialog failed: " + result.Error : "Facebook dialog done: " + result.Text);
    }
}
