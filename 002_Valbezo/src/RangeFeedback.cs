using UnityEngine;

/// <summary>
/// Shows a range as a ring of dot prefabs spaced _dotSpacing apart; the dots share one material.
/// </summary>
public class RangeFeedback : MonoBehaviour
{
    private static InGameScene.InGameSceneAccessor _accessor = null;

    [SerializeField]
    private RangeData.ERange _eRange = RangeData.ERange.E_RANGE_SHORT;
    [SerializeField]
    private float _dotSpacing = 2.0f;
    float _dotOrientationSampleDistance;

    [SerializeField]
    private GameObject _dotPrefab;
    private Material _sharedMaterial;

    private bool _blinking = false;
    [SerializeField]
    private AnimationCurve _blinkingCurve;
    float _blinkingTime = 0f;
    float _blinkingDuration;
    /// <summary>
    /// Reciprocal of _blinkingDuration so the blink ratio can be computed by multiplication.
    /// </summary>
    float _blinkingInverseDuration;

    class RangeDot
    {
        public Quaternion rotation;
    };

    GameObject _container;

    public bool Activated
    {
        set
        {
        }
    }

    void OnDestroy()
    {
    }

    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void SetColor(float ratio)
    {
    }

    #region NestedMessage
    public void BlinkFeedback()
    {
    }

    #endregion
}
