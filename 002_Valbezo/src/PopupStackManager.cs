using System;
using UnityEngine;

/// <summary>
/// Builds popups of a given kind and stacks them under its object.
/// </summary>
public class PopupStackManager : MonoBehaviour
{
    public IGalaxyPopup CreateCustomPopup<T>() where T : Component, IGalaxyPopup
    {
        throw new NotImplementedException();
    }
}
