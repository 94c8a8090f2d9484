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

    private static ETactileState _tactileState = ETactileState.E_RUNNING;

    /// <summary>
    /// Whether touch input is let through.
    /// </summary>
    public static ETactileState TactileState
    {
        get
        {
            return _tactileState;
        }
    }

    #region Unity
    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Goes to the next scene queued in the flow, one a frame.
    /// </summary>
    private void Update()
    {
        if (_flowSystem.HasNext)
        {
            ActivateScene(_flowSystem.Next());
        }
    }
    #endregion

    /// <summary>
    /// The framework lives on its own object, made on first use and kept across scenes.
    /// </summary>
    public static Boot GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("Boot");
            DontDestroyOnLoad(go);
            go.AddComponent<Boot>();
        }
        return _instance;
    }

    public static void SetState(ETactileState state)
    {
        _tactileState = state;
    }

    /// <summary>
    /// Leaves the scene in progress for the level named after the scene (the in-game scene is the
    /// level "InGameScene" the Loader brings in). The fade scene leads to InGameScene.nextScene.
    /// The old scene's objects hear the exit signal at once and, until the load at the end of the
    /// frame, reach fresh scene data.
    /// </summary>
    public void ActivateScene(ESceneList scene)
    {
        if (scene == ESceneList.SCENE_FADE)
        {
            scene = InGameScene.nextScene;
        }
        InGameScene.WillExitInGameScene();
        InGameScene.HasExitedInGameScene();
        Application.LoadLevel(scene == ESceneList.SCENE_IN_GAME ? "InGameScene" : scene.ToString());
    }
}
