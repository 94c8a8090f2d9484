using UnityEngine;

/// <summary>
/// Bridge to the native side's log.
/// </summary>
public static class LSJAVA
{
    public static void preLogIOS(string message)
    {
        Debug.Log(message);
    }
}
