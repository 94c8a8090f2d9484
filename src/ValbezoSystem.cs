using System;
using System.Collections.Generic;

/// <summary>
/// System messages shown one after another at start.
/// </summary>
public static class ValbezoSystem
{
    private static Queue<Action> _waitingMessages = new Queue<Action>();

    /// <summary>
    /// Shows the next waiting message, if any.
    /// </summary>
    public static void CallForNextMessage()
    {
        if (_waitingMessages.Count > 0)
        {
            _waitingMessages.Dequeue()();
        }
    }
}
