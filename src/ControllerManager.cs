/*
 * Keeps one component for each AbstractCharacterController type found on a character and keeps at
 * most one of them enabled. Start disables all of them. Activate disables the current one, enables
 * the requested one and tells the end-game controller which type it replaced. Get returns a
 * controller by its exact type, so it can be set up before it is activated.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerManager
{
    Dictionary<System.Type, AbstractCharacterController> availableControllers;
    AbstractCharacterController activeController;
    GameObject gameObject;

    public ControllerManager(GameObject go)
    {
        gameObject = go;
        availableControllers = new Dictionary<System.Type, AbstractCharacterController>();
        foreach (AbstractCharacterController controller in go.GetComponents<AbstractCharacterController>())
        {
            // Keyed by exact runtime type; with two components of the same type, only the last is
            // kept.
            availableControllers[controller.GetType()] = controller;
        }
    }

    /// <summary>
    /// No controller runs until one is activated.
    /// </summary>
    public void Start()
    {
        foreach (AbstractCharacterController controller in availableControllers.Values)
        {
            controller.enabled = false;
        }
        activeController = null;
    }

    public AbstractCharacterController ActiveController
    {
        get
        {
            return activeController;
        }
    }

    public T Get<T>() where T : AbstractCharacterController
    {
        // Throws KeyNotFoundException when no component of exactly that type was found; subclasses
        // do not match.
        return (T)availableControllers[typeof(T)];
    }

    /// <summary>
    /// Runs the controller of that type alone; the end-game controller remembers the one it replaces.
    /// </summary>
    public void Activate(System.Type type)
    {
        AbstractCharacterController previous = activeController;
        if (previous != null)
        {
            previous.enabled = false;
        }
        activeController = availableControllers[type];
        CharacterControllerEndGame endGame = activeController as CharacterControllerEndGame;
        if (endGame != null && previous != null)
        {
            endGame.TypeOfPreviousController = previous.GetType();
        }
        activeController.enabled = true;
    }
}
