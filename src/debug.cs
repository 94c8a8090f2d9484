/// <summary>
/// The game's logger; writes to the engine console.
/// </summary>
public static class debug
{
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }
}
