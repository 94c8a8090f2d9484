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
            string env = BuildConfigVariables.Instance["CurrentEnv"];
            if (env != null)
            {
                return env;
            }
            return _explicitlyUsingTestOfferwallServer ? "test" : "production";
        }
    }

    public static void setExplicitlyUsingTestOfferwallServer(bool useTestServer)
    {
        _explicitlyUsingTestOfferwallServer = useTestServer;
    }
}
