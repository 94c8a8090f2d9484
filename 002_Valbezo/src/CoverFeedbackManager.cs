using UnityEngine;

/// <summary>
/// Manager handling all effect cover in game
/// </summary>
public class CoverFeedbackManager : MonoBehaviour
{
    /// <summary>
    /// Handling the pool of effect
    /// </summary>
    [SerializeField]
    private Pool _coverFeedbackPool;

    /// <summary>
    /// Get the material to apply
    /// </summary>
    [SerializeField]
    private Material _outlineMaterial;

    /// <summary>
    /// Get the rule to transition
    /// </summary>
    [SerializeField]
    private AnimationCurve _outlineAnimation;

    /// <summary>
    /// Execution time of transition
    /// </summary>
    [SerializeField]
    private float _outlinePeekTime;

    /// <summary>
    /// Accessor to get root of scene
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    private static CoverFeedbackManager _instance = null;

    public static CoverFeedbackManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public Material OutlineMaterial
    {
        get
        {
            return _outlineMaterial;
        }
    }

    /// <summary>
    /// All three lifecycle methods are empty. This component only holds the pool, material, curve
    /// and peak time set in the Inspector.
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
