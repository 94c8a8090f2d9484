using System;
using UnityEngine;

/// <summary>
/// Helpers on GameObject hierarchies.
/// </summary>
public static class Utils
{
    /// <summary>
    /// The component T of the first child of go that has one, or null.
    /// </summary>
    public static T FindAChildWithComponent<T>(GameObject go) where T : Component
    {
        throw new NotImplementedException();
    }
}
