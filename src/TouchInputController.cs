/*
 * Turns player input into camera movement. Finger slides from the in-game input controller and
 * keyboard or pad axes add up in XTarget and ZTarget; Update passes the sum to
 * CameraController.Translate once a frame and then zeroes it. The zoom eases toward 0 or 1 as
 * ToggleZoom flips it. Listening starts in Start and stops when the scene starts to exit or
 * EnableCameraInputs(false) is called.
 */
using UnityEngine;

public class TouchInputController : MonoBehaviour
{


    [SerializeField]
    public float XSpeed = 0;
    [SerializeField]
    public float YSpeed = 0;
    [SerializeField]
    public float ZSpeed = 0;
    [SerializeField]
    public float speedModifierCoefficient = 1.0f;
    /// <summary>
    /// Each frame, axis input is multiplied by this and by the axis speeds.
    /// </summary>
    private float _gamepadAndKeyboardCoefficient = 0.025f;
    public float XTarget = 0;
    public float YTarget = 0;
    public float ZTarget = 0;

    private CameraController _cameraController;

    bool _slidingFinger = false;
    float _dezoomTarget;
    bool _zooming = false;


    float _localZoomingRatio = 0;

    /// <summary>
    /// Where the finger was on the last slide frame.
    /// </summary>
    Vector2 _lastSlidePosition;

    void OnDestroy()
    {
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        InGameInputController inputController = InGameScene.Instance.InGameInputControllerInstance;
        if (null != inputController)
        {
            inputController.cameraEvents.move -= OnSlideMove;
            inputController.cameraEvents.end -= OnSlideEnd;
        }
    }

    void Start()
    {
        _cameraController = GetComponent<CameraController>();
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        InGameInputController inputController = InGameScene.Instance.InGameInputControllerInstance;
        if (null != inputController)
        {
            inputController.cameraEvents.move += OnSlideMove;
            inputController.cameraEvents.end += OnSlideEnd;
        }
        _listeningInputs = true;
    }

    float _zoomVelocity;

    /// <summary>
    /// Keyboard and pad axes add to the targets; the camera is moved by them and they are used up.
    /// </summary>
    void Update()
    {
        if (!_listeningInputs)
        {
            return;
        }
        float coefficient = _gamepadAndKeyboardCoefficient * speedModifierCoefficient;
        XTarget += Input.GetAxis("Horizontal") * XSpeed * coefficient;
        ZTarget += Input.GetAxis("Vertical") * ZSpeed * coefficient;
        // Eases toward the target set by ToggleZoom over about 0.3 seconds.
        _localZoomingRatio = Mathf.SmoothDamp(_localZoomingRatio, _dezoomTarget, ref _zoomVelocity, 0.3f);

        _cameraController.Translate(new Vector3(XTarget, YTarget, ZTarget));
        _cameraController.Zoom(_localZoomingRatio);
        // Zeroed so each frame's movement comes only from that frame's input.
        XTarget = YTarget = ZTarget = 0;
    }

    bool _listeningInputs = false;

    bool _registeredOnExitScene = false;

    private void OnStartExitScene()
    {
        _registeredOnExitScene = true;
        _listeningInputs = false;
    }

    public void ToggleZoom()
    {
        _zooming = !_zooming;
        _dezoomTarget = _zooming ? 1f : 0f;
    }

    #region SendNestedMessage() !! DO NOT CHANGE FUNCTIONS NAMES IF NOT IN MOBILEINPUT.CS !!

    public void GoTo(UnityEngine.Vector3 vTarget)
    {
        _cameraController.MoveTo(vTarget);
    }

    void OnSlideMove()
    {
        Vector2 position = InputManager.Instance.GesturePosition;
        // The first move of a slide only records the position, so the camera does not jump by the
        // distance from where the last slide ended.
        if (_listeningInputs && _slidingFinger)
        {
            // Last position minus current: the camera moves opposite to the finger, dragging the
            // view.
            Vector2 delta = _lastSlidePosition - position;
            XTarget += delta.x * XSpeed * speedModifierCoefficient;
            ZTarget += delta.y * ZSpeed * speedModifierCoefficient;
        }
        _lastSlidePosition = position;
        _slidingFinger = true;
    }

    void OnSlideEnd()
    {
        // The next move then starts a new slide.
        _slidingFinger = false;
    }
    #endregion

    public void EnableCameraInputs(bool enable)
    {
        _listeningInputs = enable;
    }
}
