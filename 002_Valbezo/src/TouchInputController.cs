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
    /// Keyboard and gamepad input is scaled by 0.025 on top of the speed fields, so a speed of 40
    /// moves 1 unit per unit of input.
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

    void OnDestroy()
    {
    }

    void Start()
    {
    }

    float _zoomVelocity;

    void Update()
    {
    }

    bool _listeningInputs = false;

    bool _registeredOnExitScene = false;

    private void OnStartExitScene()
    {
    }

    public void ToggleZoom()
    {
    }

    #region SendNestedMessage() !! DO NOT CHANGE FUNCTIONS NAMES IF NOT IN MOBILEINPUT.CS !!

    public void GoTo(UnityEngine.Vector3 vTarget)
    {
    }

    /// <summary>
    /// Private, but Unity's message dispatch finds methods by name whatever their access, so it is
    /// still called.
    /// </summary>
    void OnSlideMove()
    {
    }

    void OnSlideEnd()
    {
    }
    #endregion

    public void EnableCameraInputs(bool enable)
    {
    }
}
