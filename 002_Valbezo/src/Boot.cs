using System;
using UnityEngine;

/// <summary>
/// Scene framework of the game: activates scenes, holds the scene flow and the touch input state.
/// </summary>
public class Boot : MonoBehaviour
{
    private static Boot _instance = null;

    private FlowSystem _flowSystem = new FlowSystem();

    public FlowSystem FlowSystem
    {
        get
        {
            return _flowSystem;
        }
    }

    #region Unity
    private void Awake()
    {
        _instance = this;
    }
    #endregion

    public static Boot GetInstance()
    {
        return _instance;
    }

    public static void SetState(ETactileState state)
    {
        throw new NotImplementedException();
    }

    public void ActivateScene(ESceneList scene)
    {
        throw new NotImplementedException();
    }
}
