/*
 * Awake registers this ring with the scene under its range kind and gives the dots their own copy
 * of the prefab's material, so alpha changes leave the prefab's material untouched. It also
 * creates a hidden container. Start fills that container with the dots, and Activated shows or
 * hides all of them at once. BlinkFeedback restarts a blink that Update plays on the material's
 * alpha until the curve's last key.
 */
using UnityEngine;

/// <summary>
/// Shows a range as a ring of dot prefabs spaced _dotSpacing apart; the dots share one material.
/// </summary>
public class RangeFeedback : MonoBehaviour
{
    /// <summary>
    /// Static, so every ring shares the accessor; each ring's OnDestroy dismisses it.
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    [SerializeField]
    private RangeData.ERange _eRange = RangeData.ERange.E_RANGE_SHORT;
    [SerializeField]
    private float _dotSpacing = 2.0f;
    // Radius of the ring: how far this range reaches.
    [SerializeField]
    private float _rangeDistance;
    float _dotOrientationSampleAngle;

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
            _container.SetActive(value);
        }
    }

    void OnDestroy()
    {
        _accessor.DismissAccessor();
    }

    // Use this for initialization
    void Awake()
    {
        _accessor = InGameScene.Instance.accessor;
        InGameScene.Instance.RegisterRange(_eRange, this);
        _sharedMaterial = new Material(_dotPrefab.renderer.sharedMaterial);
        // The blink lasts until the time of the curve's last key, so the curve needs at least one
        // key.
        _blinkingDuration = _blinkingCurve.keys[_blinkingCurve.length - 1].time;
        _blinkingInverseDuration = 1f / _blinkingDuration;
        _container = new GameObject("RangeDots");
        _container.transform.parent = transform;
        _container.transform.localPosition = Vector3.zero;
        _container.SetActive(false);
    }

    // Dots every _dotSpacing around the ring, each turned along it.
    void Start()
    {
        // Number of dots that fits the circumference. For example, radius 10 and spacing 2 give 2π
        // × 10 / 2 ≈ 31.4, which rounds to 31. Max keeps at least one dot.
        int count = Mathf.Max(1, Mathf.RoundToInt(2f * Mathf.PI * _rangeDistance / _dotSpacing));
        // A tenth of the angle between neighbouring dots. Each dot looks toward a point just ahead
        // on the circle, so it faces along the ring.
        _dotOrientationSampleAngle = 0.1f * _dotSpacing / _rangeDistance;
        for (int i = 0; i < count; i++)
        {
            float angle = 2f * Mathf.PI * i / count;
            Vector3 position = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * _rangeDistance;
            Vector3 ahead = new Vector3(Mathf.Cos(angle + _dotOrientationSampleAngle), 0f, Mathf.Sin(angle + _dotOrientationSampleAngle)) * _rangeDistance;
            GameObject dot = Instantiate(_dotPrefab) as GameObject;
            dot.transform.parent = _container.transform;
            dot.transform.localPosition = position;
            dot.transform.localRotation = Quaternion.LookRotation(ahead - position);
            // Every dot uses the same copy, so SetColor changes them all together.
            dot.renderer.sharedMaterial = _sharedMaterial;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_blinking)
        {
            _blinkingTime += Time.deltaTime;
            // The last blink frame still sets a colour from the clamped time, so the alpha ends on
            // the curve's final value.
            _blinking = _blinkingTime < _blinkingDuration;
            SetColor(_blinkingCurve.Evaluate(Mathf.Min(_blinkingTime * _blinkingInverseDuration, 1f) * _blinkingDuration));
        }
    }

    private void SetColor(float ratio)
    {
        Color color = _sharedMaterial.color;
        // Only the alpha changes; the material's RGB is kept.
        color.a = ratio;
        _sharedMaterial.color = color;
    }

    #region NestedMessage
    public void BlinkFeedback()
    {
        _blinking = true;
        // Restarting from 0 lets a new blink interrupt a running one.
        _blinkingTime = 0f;
    }

    #endregion
}
