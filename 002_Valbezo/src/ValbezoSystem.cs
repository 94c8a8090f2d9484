using System;

/// <summary>
/// System messages shown one after another at start.
/// </summary>
public static class ValbezoSystem
{
    /// <summary>
    /// Shows the next waiting message, if any.
    /// </summary>
    public static void CallForNextMessage()
    {
        throw new NotImplementedException();
    }
}
