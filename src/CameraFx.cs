using System;
using Random = UnityEngine.Random;
using UnityEngine;

/// <summary>
/// Base type for the effects CameraController keeps in its active list; IsFinished tells the
/// controller when to drop one.
/// </summary>
abstract public class CameraFx
{
    public abstract bool IsFinished { get; }

    // Advances the effect by dt and returns its offset in the camera's view plane.
    public abstract Vector3 Step(float dt, Vector3 cameraPosition);

    /// <summary>
    /// Half of the square root of 2, about 0.7071, which is the sine and cosine of 45 degrees.
    /// </summary>
    protected static readonly float sqrt2By2 = Mathf.Sqrt(2) * 0.5f;
}

public class AmortizedRandomShake : CameraFx
{
    float _inverseSquarredCameraFadeDistance;
    Transform _source;

    float _scale;
    float _totalRatio;
    float _startEndRatio;
    float _timeRatioFactor;
    float _amortizement;
    float _inverseEndStartRatio;
    float _inverseEndMinusEndStartRatio;
    float _currentRatio;
    float _duration;

    bool _looping;
    Vector2 _phase;

    /// <summary>
    /// Apply amortized shake motion to the camera, during player the specified duration time, with the specified amortization.
    /// Amortization is computed to make the motion as smooth as possible (from the targeted amortization or more), in order to prevent squarred field of view.
    /// The camera will shake a little more, especially when the amortization decreases (more towards 0).
    /// </summary>
    /// <param name="scale">Maximum intensity of the shake</param>
    /// <param name="frequency">Frequency of the shake. An high frequency will feel like the camera is shaking, while a low frequency will feel like the camera is slowly drifting</param>
    /// <param name="duration">Duration of the shake, including amortization end time</param>
    /// <param name="amortizement">Amortization of the shake. Be careful with amortization of 0 which means the camera will be forced to go back to intial position on last frame</param>
    /// <param name="startDuration">Time of amortization of the shake begining</param>
    public AmortizedRandomShake(float scale, float frequency, float duration, float amortizement, float startDuration)
    {
        // The short form uses no fade distance, no transform and no looping.
        Init(scale, frequency, duration, amortizement, startDuration, 0f, null, false);
    }

    public AmortizedRandomShake(float scale, float frequency, float duration, float amortizement, float startDuration, float fadeDistance, Transform source, bool looping)
    {
        Init(scale, frequency, duration, amortizement, startDuration, fadeDistance, source, looping);
    }

    void Init(float scale, float frequency, float duration, float amortizement, float startDuration, float fadeDistance, Transform source, bool looping)
    {
        _scale = scale;
        _duration = duration;
        _timeRatioFactor = frequency;
        _totalRatio = duration * frequency;
        _startEndRatio = startDuration * frequency;
        _inverseEndStartRatio = _startEndRatio > 0f ? 1f / _startEndRatio : 0f;
        _inverseEndMinusEndStartRatio = 1f / Mathf.Max(_totalRatio - _startEndRatio, 0.0001f);
        _amortizement = amortizement;
        _inverseSquarredCameraFadeDistance = fadeDistance > 0f ? 1f / (fadeDistance * fadeDistance) : 0f;
        _source = source;
        _looping = looping;
        _phase = new Vector2(Random.value, Random.value) * (2f * Mathf.PI);
        _currentRatio = 0f;
    }

    // The shake rises during the start, then fades by the amortizement until the end; a looping
    // shake goes back to the end of its start instead of ending. Far from its source it is weaker.
    public override Vector3 Step(float dt, Vector3 cameraPosition)
    {
        _currentRatio += dt * _timeRatioFactor;
        if (_looping && _currentRatio >= _totalRatio)
        {
            _currentRatio = _startEndRatio;
        }
        if (IsFinished)
        {
            return Vector3.zero;
        }
        float envelope = _currentRatio < _startEndRatio
            ? _currentRatio * _inverseEndStartRatio
            : 1f - _amortizement * (_currentRatio - _startEndRatio) * _inverseEndMinusEndStartRatio;
        if (_source != null)
        {
            envelope /= 1f + (cameraPosition - _source.position).sqrMagnitude * _inverseSquarredCameraFadeDistance;
        }
        float angle = _currentRatio * 2f * Mathf.PI;
        return new Vector3(Mathf.Sin(angle + _phase.x), Mathf.Sin(angle * 1.3f + _phase.y), 0f) * (sqrt2By2 * _scale * envelope);
    }

    /// <summary>
    /// Uses &gt;= so that a step which overshoots _totalRatio still ends the effect.
    /// </summary>
    public override bool IsFinished
    {
        get
        {
            return _currentRatio >= _totalRatio;
        }
    }

    public void StopFx()
    {
        _looping = false;
    }
}
