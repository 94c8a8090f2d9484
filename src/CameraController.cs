/*
 * Drives the scene's camera rig in three modes: free movement from input, an eased MoveTo toward a
 * target, and a cutscene animation. LateUpdate acts according to the mode. With input it springs
 * the rig back inside the limits; in MoveTo it eases toward the target and fires the callback on
 * arrival; during a cutscene it waits for the animation to stop. CallCallback brings both of the
 * last two modes back to input. After the mode step, the zoom and the active shake effects are
 * combined into the child camera's local position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CameraController : MonoBehaviour
{
    public float leftLimit;
    public float rightLimit;
    public float topLimit;
    public float botLimit;
    public float distanceMaxZoom = 0;

    private bool _useCustomMoveToCefficient = false;
    private float _customMoveToCoefficient;
    /// <summary>
    /// Fraction of the remaining distance covered each frame during MoveTo. One MoveTo overload
    /// overwrites it, and the new value stays for later moves.
    /// </summary>
    public float moveToCoefficient = 0.3f;

    /// <summary>
    /// The child camera's local rotation as read in Awake. Zoom and shake offsets are turned by it,
    /// so they move along the camera's own view axis and view plane.
    /// </summary>
    Quaternion _baseCamRotation;
    private GameObject mainCamera;
    /// <summary>
    /// Kept between 0 and 1 by Zoom; 1 pulls the camera distanceMaxZoom along its forward axis.
    /// </summary>
    private float _zoomRatio = 0;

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
    float _advancement = 1.0f;
    /// <summary>
    /// Turned off during MoveTo so the target may lie outside the limits; CallCallback turns it
    /// back on.
    /// </summary>
    private bool _clampInLimits = true;
    public bool ClampInLimits
    {
        set
        {
            _clampInLimits = value;
        }
    }

    // Where the running MoveTo goes.
    private Vector3 _target;

    private bool _registeredOnExitScene = false;

    private float _smoothTime;
    private float _smoothTimeSpringClamp;
    private float _outerMargins;

    private List<CameraFx> _activeCameraFxs = new List<CameraFx>();

    /// <summary>
    /// Static and shared; it is dismissed in OnStartExitScene.
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    /// <summary>
    /// The CameraController that woke last; OnDestroy clears it only if the one being destroyed is
    /// still that instance.
    /// </summary>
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
        _instance = this;
        mainCamera = GetComponentInChildren<Camera>().gameObject;
        _baseCamRotation = mainCamera.transform.localRotation;
        _accessor = InGameScene.Instance.accessor;
        InGameScene.Instance.CameraControllerInstance = this;
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        InGameScene.PauseEvent += OnPause;
        InGameScene.ResumeEvent += OnResume;
        _registeredOnExitScene = true;
    }

    void OnPause()
    {
        enabled = false;
        if (_animation != null)
        {
            _animation.enabled = false;
        }
    }

    void OnResume()
    {
        enabled = true;
        if (_animation != null)
        {
            _animation.enabled = true;
        }
    }

    private void OnStartExitScene()
    {
        if (_registeredOnExitScene)
        {
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            InGameScene.PauseEvent -= OnPause;
            InGameScene.ResumeEvent -= OnResume;
            // Thanks to the flag, the accessor is dismissed only once, whether this runs from the
            // exit event or from OnDestroy.
            _accessor.DismissAccessor();
            _registeredOnExitScene = false;
        }
    }

    private void OnDestroy()
    {
        OnStartExitScene();
        if (_instance == this)
        {
            _instance = null;
        }
    }

    // Past a limit the player may drag _outerMargins further; the camera then springs back
    // within _smoothTimeSpringClamp.
    private void Start()
    {
        _smoothTime = 0.1f;
        _smoothTimeSpringClamp = 0.2f;
        // Example: limits spanning 50 across and 30 deep give a margin of 5 on every side.
        _outerMargins = 0.1f * Mathf.Max(rightLimit - leftLimit, topLimit - botLimit);
    }

    private void LateUpdate()
    {
        switch (_cameraControlState)
        {
            case ECameraControlState.E_INPUTS:
                if (_clampInLimits)
                {
                    // Each frame covers deltaTime / 0.2 of the overshoot, so the rig returns
                    // within the limits in a few tenths of a second. Clamp01 stops a long frame
                    // from overshooting; at 60 fps the step is about 0.083.
                    transform.position = Vector3.Lerp(transform.position, Clamped(0f), Mathf.Clamp01(Time.deltaTime / _smoothTimeSpringClamp));
                }
                break;
            case ECameraControlState.E_MOVE_TO:
                MoveCamera();
                break;
            case ECameraControlState.E_ANIMATION:
                // Waits until the animation stops, on its own or through StopCutscene, and then
                // returns to input mode.
                if (!_animation.isPlaying)
                {
                    CallCallback();
                }
                break;
        }
        // Runs in every mode, so shakes and zoom also apply during moves and cutscenes.
        ApplyCameraFxs(Time.deltaTime);
    }

    #endregion
    private Vector3 Clamped(float margin)
    {
        Vector3 position = transform.position;
        // Only x and z are limited; the height is left unchanged.
        position.x = Mathf.Clamp(position.x, leftLimit - margin, rightLimit + margin);
        position.z = Mathf.Clamp(position.z, botLimit - margin, topLimit + margin);
        return position;
    }

    private void MoveCamera()
    {
        // Each frame closes the same fraction of the gap (30% at 0.3), so the approach depends on
        // frame rate and never lands exactly; the snap below ends it.
        transform.position = Vector3.Lerp(transform.position, _target, moveToCoefficient);
        // Within 0.01 the rig snaps onto the target. CallCallback runs before CameraMovedEvent, so
        // a move started by the callback is already set up when the event's listeners run.
        if (Vector3.Distance(transform.position, _target) < 0.01f)
        {
            transform.position = _target;
            _advancement = 1.0f;
            CallCallback();
            if (CameraMovedEvent != null)
            {
                CameraMovedEvent();
            }
        }
    }

    // A callback may start the next move, so the list is taken before it runs.
    private void CallCallback()
    {
        // The mode is reset first, so a callback that calls MoveTo or PlayCutscene sees input
        // mode. The callback it stores is not erased, because the clearing below happens before
        // the callback runs.
        _cameraControlState = ECameraControlState.E_INPUTS;
        _clampInLimits = true;
        _translating = false;
        Action callback = _targetingCallback;
        _targetingCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    #region API
    public void MoveTo(UnityEngine.Vector3 vTarget, float moveToCoefficient, Action callback)
    {
        this.moveToCoefficient = moveToCoefficient;

        MoveTo(vTarget, callback);
    }
    public void MoveTo(UnityEngine.Vector3 vTarget)
    {
        MoveTo(vTarget, null);
    }
    public void MoveTo(UnityEngine.Vector3 vTarget, Action callback)
    {
        // While a move is running, a call with a callback only adds that callback to the running
        // move, and its new target is ignored. A call without a callback restarts the move toward
        // the new target and drops the pending callbacks.
        if (_cameraControlState == ECameraControlState.E_MOVE_TO && callback != null)
        {
            // callback added to prevent multiple calls (was firering addcallback twice)
            _targetingCallback += callback; // change callback and return since this is the last camera movement
            return;
        }
        _cameraControlState = ECameraControlState.E_MOVE_TO;
        _target = vTarget;

        _targetingCallback = callback;
        _clampInLimits = false;
        _translating = true;
        _advancement = 0.0f;
    }

    public void PlayCutscene(string animationName, Action callback)
    {
        // Any callback still pending from a MoveTo is replaced, not run.
        _cameraControlState = ECameraControlState.E_ANIMATION;
        _targetingCallback = callback;
        _animation.Play(animationName);
    }
    public void PlayCutscene(string animationName)
    {
        PlayCutscene(animationName, null);
    }

    public void StopCutscene()
    {
        _animation.Stop();
        // The callback runs at once; by the next LateUpdate the mode is already back to input.
        CallCallback();
    }

    /// <summary>
    /// Moves the top view toward a zone.
    /// </summary>
    public void MoveTopViewToward(DestinationZone zone)
    {
        MoveTo(zone.transform.position);
    }

    /// <summary>
    /// Plays the rescue cutscene (the camera animation's default clip), then raises RescueCameraAnimationEnd.
    /// </summary>
    public void AnimationRescueCamera()
    {
        // Plays the Animation's default clip by its name. RescueCameraAnimationEnd is also raised
        // when StopCutscene cuts the clip short.
        PlayCutscene(_animation.clip.name, delegate
        {
            if (RescueCameraAnimationEnd != null)
            {
                RescueCameraAnimationEnd();
            }
        });
    }

    public void Zoom(float ratio)
    {
        _zoomRatio = Mathf.Clamp01(ratio);
    }

    public void Translate(UnityEngine.Vector3 vDisplacement)
    {
        // Ignored while a move or cutscene runs, or when inputs are disabled in the inspector.
        if (_inputEnabled && _cameraControlState == ECameraControlState.E_INPUTS)
        {
            transform.position += vDisplacement;
            if (_clampInLimits)
            {
                // Clamping with the outer margins lets the player drag a little past the limits;
                // LateUpdate then springs the rig back.
                transform.position = Clamped(_outerMargins);
            }
        }
    }

    public void AddAmortizedRandomShake(float scale, float frequency, float duration, float amortizement, float startDuration)
    {
        _activeCameraFxs.Add(new AmortizedRandomShake(scale, frequency, duration, amortizement, startDuration));
    }

    public void AddAmortizedRandomShake(float scale, float frequency, float duration, float amortizement, float startDuration, float cameraDistanceAmortizement, Transform source)
    {
        // Passes looping as false, so the shake ends after its duration; the source makes it
        // weaker with distance.
        _activeCameraFxs.Add(new AmortizedRandomShake(scale, frequency, duration, amortizement, startDuration, cameraDistanceAmortizement, source, false));
    }

    #endregion
    // The camera sits on the rig's point, moved along its view axis by the zoom and in its view
    // plane by the shakes.
    private void ApplyCameraFxs(float dt)
    {
        Vector3 offset = Vector3.zero;
        // Each effect is stepped once per frame, and finished ones are removed after the loop,
        // since removing inside a foreach would break the enumeration.
        foreach (CameraFx fx in _activeCameraFxs)
        {
            // Passes the camera's world position from before this frame's placement; shakes use it
            // to fade with distance from their source.
            offset += fx.Step(dt, mainCamera.transform.position);
        }
        _activeCameraFxs.RemoveAll(fx => fx.IsFinished);
        // Replaces the camera's local position every frame with the zoom along its original
        // forward axis plus the summed shake offsets, both turned by the base rotation.
        mainCamera.transform.localPosition = _baseCamRotation * (Vector3.forward * (_zoomRatio * distanceMaxZoom) + offset);
    }
}
