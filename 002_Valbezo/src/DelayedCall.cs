using System;

/// <summary>
/// Runs an action after a delay in seconds.
/// </summary>
public static class DelayedCall
{
    public static void sExecute(Action action, float delay)
    {
        throw new NotImplementedException();
    }
}
