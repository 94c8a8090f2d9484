using System;

/// <summary>
/// The game's Facebook session: sign-in and page likes.
/// </summary>
public static class FacebookSocial
{
    public static void startInstance()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The delegate is called once the Facebook SDK is initialized.
    /// </summary>
    public static void setInitCompleteDeleg(Action<string> initComplete)
    {
        throw new NotImplementedException();
    }

    public static void Login(Action<bool> loginDone)
    {
        throw new NotImplementedException();
    }

    public static void LikePage(string pageName)
    {
        throw new NotImplementedException();
    }
}
