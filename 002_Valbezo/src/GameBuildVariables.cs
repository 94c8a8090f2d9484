using System;

/// <summary>
/// Variables of the running build: the server environment in use.
/// </summary>
public static class GameBuildVariables
{
    private static bool _explicitlyUsingTestOfferwallServer = false;

    /// <summary>
    /// Name of the server environment in use.
    /// </summary>
    public static string CurrentEnv
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public static void setExplicitlyUsingTestOfferwallServer(bool useTestServer)
    {
        _explicitlyUsingTestOfferwallServer = useTestServer;
    }
}
