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

    // Time since the outline was last restarted.
    private float _outlineTime;

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
            _accessor.DismissAccessor();
        }
    }

    private void Awake()
    {
        _instance = this;
        _accessor = InGameScene.Instance.accessor;
        InGameScene.Instance.CoverFeedbackManagerInstance = this;
    }

    private void Start()
    {
    }

    // The curve runs in units of the peak time; every playing outline shows its current value.
    public void RestartOutline()
    {
        _outlineTime = 0f;
        ShootZone.currentCoverFeedbackValue = _outlineAnimation.Evaluate(0f);
    }

    private void Update()
    {
        _outlineTime += Time.deltaTime;
        ShootZone.currentCoverFeedbackValue = _outlineAnimation.Evaluate(_outlineTime / _outlinePeekTime);
    }

}
