using UnityEngine;

/// <summary>
/// Game time scaling, set up once at boot.
/// </summary>
public static class TimeAccel
{
    public static void Init()
    {
        Time.timeScale = 1f;
    }
}
