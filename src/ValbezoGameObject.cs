using System;
using UnityEngine;

/// <summary>
/// Object look-ups over the loaded scene.
/// </summary>
public static class ValbezoGameObject
{
    public static UnityEngine.Object FindObjectOfTypeInScene(Type type)
    {
        return UnityEngine.Object.FindObjectOfType(type);
    }
}
