using System.Collections.Generic;

/// <summary>
/// Game parameters read by name, and the global debug mode.
/// </summary>
public static class GameParams
{
    private static bool _debugMode = false;

    private static Dictionary<string, string> _values = new Dictionary<string, string>
    {
        { "DebugConsoleKeyWordForCategory", "categories" },
        { "DebugConsoleKeyWordForName", "name" }
    };

    public static string GetValue(string paramName)
    {
        return _values[paramName];
    }

    /// <summary>
    /// Bounds of the game time scale (SimpleProjectile remaps its speed between them).
    /// </summary>
    public static float TimeScaleMin
    {
        get
        {
            return 1f;
        }
    }

    public static float TimeScaleMax
    {
        get
        {
            return 2f;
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
