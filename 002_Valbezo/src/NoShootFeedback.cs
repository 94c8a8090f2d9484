using UnityEngine;

/// <summary>
/// Manager handling feedback when we cannot fire
/// </summary>
public class NoShootFeedback : MonoBehaviour
{
    /// <summary>
    /// Handling the pool of effect
    /// </summary>
    [SerializeField]
    private Pool _noVisibilityProjector;

    /// <summary>
    /// Handling the pool of effect
    /// </summary>
    [SerializeField]
    private Pool _noAmmoProjector;

    /// <summary>
    /// Accessor to get root of scene
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    /// <summary>
    /// All lifecycle methods are empty. The two projector pools are only set in the Inspector.
    /// </summary>
    private void OnDestroy()
    {

    }

    private void Awake()
    {

    }

    private void Start()
    {
    }
}
