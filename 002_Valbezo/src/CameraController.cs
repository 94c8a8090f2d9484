using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the camera in one of three modes (player input, a scripted move, or a cutscene
/// animation), bounded by the four limit fields.
/// </summary>
public class CameraController : MonoBehaviour
{
    public float leftLimit;
    public float rightLimit;
    public float topLimit;
    public float botLimit;
    public float distanceMaxZoom = 0;

    private bool _useCustomMoveToCefficient = false;
    private float _customMoveToCoefficient;
    public float moveToCoefficient = 0.3f;

    Quaternion _baseCamRotation;
    private GameObject mainCamera;
    private float _zoomRatio = 0;

    /// <summary>
    /// The field below starts at E_INPUTS, the first value, so the camera takes input until a move
    /// or cutscene changes the mode.
    /// </summary>
    private enum ECameraControlState
    {
        E_INPUTS,
        E_MOVE_TO,
        E_ANIMATION
    }

    #region fields initialized in editor

    [SerializeField] private bool _inputEnabled = true;

    [SerializeField] private Animation _animation;

    #endregion

    private ECameraControlState _cameraControlState;

    private Action _targetingCallback;

    bool _translating = false;
    /// <summary>
    /// Starts at 1, and MoveTo resets it to 0 when a move starts.
    /// </summary>
    float _advancement = 1.0f;
    private bool _clampInLimits = true;
    public bool ClampInLimits
    {
        set
        {
        }
    }

    private bool _registeredOnExitScene = false;

    private float _smoothTime;
    private float _smoothTimeSpringClamp;
    private float _outerMargins;

    /// <summary>
    /// Several effects can be active at once; each is dropped from this list once it reports
    /// IsFinished.
    /// </summary>
    private List<CameraFx> _activeCameraFxs = new List<CameraFx>();

    /// <summary>
    /// Static, so every CameraController shares one accessor; it is null until assigned.
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    private static CameraController _instance = null;

    public static CameraController Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Raised when a camera move reaches its target.
    /// </summary>
    public event Action CameraMovedEvent;

    /// <summary>
    /// Raised when the rescue cutscene ends.
    /// </summary>
    public event Action RescueCameraAnimationEnd;

    #region monobehaviour

    private void Awake()
    {
    }

    void OnPause()
    {
    }

    void OnResume()
    {
    }

    private void OnStartExitScene()
    {
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {

    }

    private void LateUpdate()
    {
    }

    #endregion
    private void MoveCamera()
    {
    }

    private void CallCallback()
    {
    }

    #region API
    /// <summary>
    /// Overwrites the public moveToCoefficient, so later MoveTo calls without a coefficient keep
    /// using this value.
    /// </summary>
    public void MoveTo(UnityEngine.Vector3 vTarget, float moveToCoefficient, Action callback)
    {
        this.moveToCoefficient = moveToCoefficient;

        MoveTo(vTarget, callback);
    }
    public void MoveTo(UnityEngine.Vector3 vTarget)
    {
        MoveTo(vTarget, null);
    }
    /// <summary>
    /// Both other overloads end up here.
    /// </summary>
    public void MoveTo(UnityEngine.Vector3 vTarget, Action callback)
    {
        // While a move is already running, a non-null callback is chained onto the pending ones
        // and vTarget is not used, so the running move is not restarted. A null callback skips
        // this branch and starts a new move.
        if (_cameraControlState == ECameraControlState.E_MOVE_TO && callback != null)
        {
            // callback added to prevent multiple calls (was firering addcallback twice)
            _targetingCallback += callback; // change callback and return since this is the last camera movement
            return;
        }
        _cameraControlState = ECameraControlState.E_MOVE_TO;

        // Assigning rather than adding drops callbacks left over from an earlier move, including
        // the ones chained above if this call restarts the move.
        _targetingCallback = callback;
        // Limits are off for the whole move, so a target outside
        // leftLimit/rightLimit/topLimit/botLimit is not clamped.
        _clampInLimits = false;
        _translating = true;
        _advancement = 0.0f;
    }

    public void PlayCutscene(string animationName, Action callback)
    {
    }
    public void PlayCutscene(string animationName)
    {
    }

    public void StopCutscene()
    {
    }

    /// <summary>
    /// Moves the top view toward a zone.
    /// </summary>
    public void MoveTopViewToward(DestinationZone zone)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Plays the rescue cutscene, then raises RescueCameraAnimationEnd.
    /// </summary>
    public void AnimationRescueCamera()
    {
        throw new NotImplementedException();
    }

    public void Zoom(float ratio)
    {
    }

    public void Translate(UnityEngine.Vector3 vDisplacement)
    {
    }

    public void AddAmortizedRandomShake(float scale, float frequency, float duration, float amortizement, float startDuration)
    {
    }

    public void AddAmortizedRandomShake(float scale, float frequency, float duration, float amortizement, float startDuration, float cameraDistanceAmortizement, Transform t)
    {
    }

    #endregion
    private void ApplyCameraFxs(float dt)
    {
    }
}
