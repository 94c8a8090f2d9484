// Stand-in for the Facebook SDK for Unity (FB, Facebook.MiniJSON): a plain service that is not logged in unless a test logs in.
using System;
using System.Collections.Generic;

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    public static bool IsInitialized { get; private set; }
    // Tests set this to play a logged-in player.
    public static bool IsLoggedIn { get; set; }
    public static string UserId = "";
    public static string UserName = "";
    // The pages the player liked; the host or a test fills it, as it sets IsLoggedIn.
    public static HashSet<string> LikedPages = new HashSet<string>();

    public static void Init(InitDelegate onInitComplete)
    {
        IsInitialized = true;
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        if (callback != null)
        {
            callback(IsLoggedIn ? new FBResult("{\"is_logged_in\":true}", null) : new FBResult("{\"is_logged_in\":false}", "Not logged in"));
        }
    }

    public static void Logout()
    {
        IsLoggedIn = false;
    }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
    {
        if (callback != null)
        {
            // The graph's /me answers the player's id and name; me/likes/<page> lists the page once the player liked it.
            string text = query == "/me" ? "{\"id\":\"" + UserId + "\",\"name\":\"" + UserName + "\"}" : "{}";
            if (query.StartsWith("me/likes/"))
            {
                string page = query.Substring("me/likes/".Length);
                text = LikedPages.Contains(page) ? "{\"data\":[{\"id\":\"" + page + "\"}]}" : "{\"data\":[]}";
            }
            callback(IsLoggedIn ? new FBResult(text, null) : new FBResult(null, "Not logged in"));
        }
    }

    // The feed and app-request dialogs answer like the graph: only a logged-in player gets through.
    public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", FacebookDelegate callback = null)
    {
        API("/me/feed", Facebook.HttpMethod.POST, callback);
    }

    public static void AppRequest(string message, string data = "", string title = "", FacebookDelegate callback = null)
    {
        API("/me/apprequests", Facebook.HttpMethod.POST, callback);
    }
}

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return global::MiniJSON.JsonTree.Read(json);
        }

        public static string Serialize(object obj)
        {
            return global::MiniJSON.JsonTree.Write(obj);
        }
    }
}
