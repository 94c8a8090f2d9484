using System;

/// <summary>
/// Game parameters read by name, and the global debug mode.
/// </summary>
public static class GameParams
{
    private static bool _debugMode = false;

    public static string GetValue(string paramName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Bounds of the game time scale (SimpleProjectile remaps its speed between them).
    /// </summary>
    public static float TimeScaleMin
    {
        get
        {
            return 0f;
        }
    }

    public static float TimeScaleMax
    {
        get
        {
            return 1f;
        }
    }

    public static bool GetDebugMode()
    {
        return _debugMode;
    }

    public static void SetDebugMode(bool debugMode)
    {
        _debugMode = debugMode;
    }
}
