using System.Collections.Generic;
using UnityEngine;

public class ControllerManager
{
    /// <summary>
    /// Keyed by controller type, so a character holds at most one controller of each type.
    /// </summary>
    Dictionary<System.Type, AbstractCharacterController> availableControllers;
    AbstractCharacterController activeController;
    GameObject gameObject;

    public ControllerManager(GameObject go)
    {
    }

    public void Start()
    {
    }
}
