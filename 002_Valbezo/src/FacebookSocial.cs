using System;

/// <summary>
/// The game's Facebook session: sign-in and page likes.
/// </summary>
public static class FacebookSocial
{
    private static Action<string> _initComplete;

    // Starts the SDK; the init-complete delegate hears the user id.
    public static void startInstance()
    {
        FB.Init(delegate
        {
            if (_initComplete != null)
            {
                _initComplete(FB.UserId);
            }
        });
    }

    /// <summary>
    /// The delegate is called once the Facebook SDK is initialized.
    /// </summary>
    public static void setInitCompleteDeleg(Action<string> initComplete)
    {
        _initComplete = initComplete;
    }

    public static void Login(Action<bool> loginDone)
    {
        FB.Login("public_profile,user_likes,publish_actions", result => loginDone(result.Error == null));
    }

    // The page opens in the browser, where the player likes it.
    public static void LikePage(string pageName)
    {
        UnityEngine.Application.OpenURL("https://www.facebook.com/" + pageName);
    }

    // Posts the message on the player's wall.
    public static void Share(string message)
    {
        FB.API("me/feed?message=" + Uri.EscapeDataString(message), Facebook.HttpMethod.POST, null);
    }
}
