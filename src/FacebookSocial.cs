using System;
using UnityEngine;

/// <summary>
/// The game's Facebook session: sign-in and page likes.
/// </summary>
public static class FacebookSocial
{
    private static Action<string> _initComplete;

    public static void startInstance()
    {
        FB.Init(OnInitComplete);
    }

    private static void OnInitComplete()
    {
        if (_initComplete != null)
        {
            _initComplete(FB.UserId);
        }
    }

    /// <summary>
    /// The delegate is called once the Facebook SDK is initialized (at once when it already is).
    /// </summary>
    public static void setInitCompleteDeleg(Action<string> initComplete)
    {
        _initComplete = initComplete;
        if (FB.IsInitialized)
        {
            OnInitComplete();
        }
    }

    public static void Login(Action<bool> loginDone)
    {
        FB.Login("public_profile,publish_actions", result => loginDone(result.Error == null && FB.IsLoggedIn));
    }

    /// <summary>
    /// Opens the page, where the player likes it.
    /// </summary>
    public static void LikePage(string pageName)
    {
        Application.OpenURL("https://www.facebook.com/" + pageName);
    }

    /// <summary>
    /// Calls back with the error, or null and the answer read as a JSON tree.
    /// </summary>
    public static void GraphRequest(string query, Action<string, object> completion)
    {
        FB.API(query, Facebook.HttpMethod.GET, result => completion(result.Error, result.Error == null ? Facebook.MiniJSON.Json.Deserialize(result.Text) : null));
    }

    /// <summary>
    /// Posts the message on the player's wall.
    /// </summary>
    public static void Share(string message)
    {
        FB.API("me/feed?message=" + Uri.EscapeDataString(message), Facebook.HttpMethod.POST, null);
    }
}
