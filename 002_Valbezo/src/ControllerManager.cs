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

    /// <summary>
    /// Takes every controller on the object, all disabled until one is activated.
    /// </summary>
    public ControllerManager(GameObject go)
    {
        gameObject = go;
        availableControllers = new Dictionary<System.Type, AbstractCharacterController>();
        foreach (AbstractCharacterController controller in go.GetComponents<AbstractCharacterController>())
        {
            availableControllers[controller.GetType()] = controller;
            controller.enabled = false;
        }
    }

    /// <summary>
    /// A character starts walking.
    /// </summary>
    public void Start()
    {
        Activate<CharacterControllerWalking>();
    }

    public T Get<T>() where T : AbstractCharacterController
    {
        return (T)availableControllers[typeof(T)];
    }

    /// <summary>
    /// Disables the active controller and enables the one of that type.
    /// </summary>
    public T Activate<T>() where T : AbstractCharacterController
    {
        if (activeController != null)
        {
            activeController.enabled = false;
        }
        activeController = Get<T>();
        activeController.enabled = true;
        return (T)activeController;
    }
}
