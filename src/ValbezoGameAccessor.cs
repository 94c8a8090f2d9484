using System;
using System.Collections.Generic;

/// <summary>
/// Hands the ValbezoGame out to code that may run before it exists.
/// </summary>
public static class ValbezoGameAccessor
{
    private static List<Action<ValbezoGame>> _pendingActions = new List<Action<ValbezoGame>>();

    public static ValbezoGame _Instance { get; private set; }

    /// <summary>
    /// Registers the game, then runs the actions queued by Send.
    /// </summary>
    public static void Init(ValbezoGame valbezoGame)
    {
        _Instance = valbezoGame;

        List<Action<ValbezoGame>> pendingActions = _pendingActions;
        _pendingActions = new List<Action<ValbezoGame>>();
        foreach (Action<ValbezoGame> action in pendingActions)
        {
            action(valbezoGame);
        }
    }

    /// <summary>
    /// Runs the action now when the game exists, otherwise once Init has run.
    /// </summary>
    public static void Send(Action<ValbezoGame> action)
    {
        if (_Instance != null)
        {
            action(_Instance);
        }
        else
        {
            _pendingActions.Add(action);
        }
    }

    /// <summary>
    /// Runs the action only when the game has finished its start-up; otherwise does nothing.
    /// </summary>
    public static void Use(Action<ValbezoGame> action)
    {
        if (_Instance != null && ValbezoGame.IsInitializationDone)
        {
            action(_Instance);
        }
    }
}
