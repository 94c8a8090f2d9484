using UnityEngine;
using System;

/// <summary>
/// The brain connecting the InGameCursor to the input state machine and input states
/// </summary>
public class InGameInputController : MonoBehaviour
{
    /// <summary>
    /// Only the entering handlers write this mode, and only OnLeaveTap reads it. Any value other
    /// than NONE stops a tap from reaching the weapon.
    /// </summary>
    private enum EInGameState
    {
        NONE,
        DRAG_CAMERA,
        LOAD_LONG_PRESS,
        DRAG_LONG_PRESS,
        LOAD_DOUBLE_LONG_PRESS,
        DOUBLE_DRAG_DOUBLE_LONG_PRESS,
        SIMPLE_DRAG_DOUBLE_LONG_PRESS,
        DRAG_DOUBLE_SLIDE,
    }

    private EInGameState _currentInGameState = EInGameState.NONE;

    /// <summary>
    /// Delegate Suite for all input gameplay features
    /// </summary>
    public class PonctualEvents
    {
        public event Action tap;
        public void Tap() { if (null != tap) { tap(); } }
    }
    /// <summary>
    /// Cancel means the gesture was aborted and End means it finished. Subscribers rely on the
    /// handlers below to pick the right one.
    /// </summary>
    public class SlidingEvents
    {
        public event Func<bool> begin;
        public bool Begin() { return null == begin || begin(); }
        public void Move() { if (null != move) { move(); } }
        public event Action move;
        public void End() { if (null != end) { end(); } }
        public event Action end;
        public void Cancel() { if (null != cancel) { cancel(); } }
        public event Action cancel;
    }
    /// <summary>
    /// Same split as SlidingEvents, plus FinishLoading. FinishLoading is raised on every state
    /// machine update while loading, not once.
    /// </summary>
    public class LoadingThenSlidingEvents
    {
        public event Func<float> begin;
        public float Begin() { return null != begin ? begin() : 0f; }
        public void FinishLoading() { if (null != finishLoading) { finishLoading(); } }
        public event Action finishLoading;
        public void Move() { if (null != move) { move(); } }
        public event Action move;
        public void End() { if (null != end) { end(); } }
        public event Action end;
        public void Cancel() { if (null != cancel) { cancel(); } }
        public event Action cancel;
    }

    /// <summary>
    /// Refer to these delegates to know what gameplay function should be called when their gamepley state is triggered
    /// </summary>
    public PonctualEvents weaponTapEvents = new PonctualEvents();
    public SlidingEvents cameraEvents = new SlidingEvents();
    public LoadingThenSlidingEvents weaponSimpleLongPressEvents = new LoadingThenSlidingEvents();
    public LoadingThenSlidingEvents weaponDoubleLongPressEvents = new LoadingThenSlidingEvents();
    public PonctualEvents weaponDoubleLongPressTapEvents = new PonctualEvents();
    public SlidingEvents weaponDoubleSlideEvents = new SlidingEvents();

    /// <summary>
    /// Accessor to get the root gameobjects for this scene to instantiate inside
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    /// <summary>
    /// Last known state of state machine, default NONE
    /// </summary>
    private InputStateMachine.EInputState _previousState = InputStateMachine.EInputState.ZERO_FINGER;

    private bool _registeredOnExitScene = false;

    /// <summary>
    /// Previous Unity Editor Simulated screen resolution given to a FGUI.GetStageRect() static call
    /// </summary>
    private static Rect _playableRect = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Write-only. The value is static, so it is shared by every controller instance.
    /// </summary>
    public static Rect PlayableRect
    {
        set
        {
            _playableRect = value;
        }
    }

    /// <summary>
    /// Set by the tutorials: the tap weapon fires on its own while true.
    /// </summary>
    private static bool _autoFireOverridden = false;

    public static void overrideAutoFire(bool autoFire)
    {
        _autoFireOverridden = autoFire;
    }

    /// <summary>
    /// Destroy for suscriptions to state machine
    /// </summary>
    private void OnDestroy()
    {
        // Unsubscribing happens only after the scene exit signal set the flag in OnStartExitScene.
        // Every Unregister here must mirror a Register in Awake.
        if(_registeredOnExitScene)
        {
            InputManager.Instance.stateMachine.leavingDraggingOnPlayableScene.Unregister(OnLeavingCameraDrag);
            InputManager.Instance.stateMachine.beganPositionChanged -= OnStateMachineBeganPositionReseted;
            InputManager.Instance.stateMachine.updatingStateMachine -= OnStateMachineUpdate;
            InputManager.Instance.stateMachine.leavingTap.Unregister(OnLeaveTap);

            InputManager.Instance.stateMachine.enteringDraggingOnPlayableScene.Unregister(OnEnteringDrag);
            InputManager.Instance.stateMachine.leavingSimpleLongPressLoadingOnContextualWeapon.Unregister(OnLeavingSimpleLongPressLoadingOnContextualPower);

            InputManager.Instance.stateMachine.enteringSimpleLongPressLoading.Unregister(OnEnteringSimpleLongPressLoading);
            InputManager.Instance.stateMachine.leavingSimpleLongPressLoading.Unregister(OnLeavingSimpleLongPressLoading);

            InputManager.Instance.stateMachine.leavingDoubleLongPressLoadingOneSide.Unregister(OnLeavingSimpleLongPressDrag);

            InputManager.Instance.stateMachine.enteringDoubleLongPressLoading.Unregister(OnEnteringDoubleLongPressLoading);
            InputManager.Instance.stateMachine.leavingDoubleLongPressLoading.Unregister(OnLeavingDoubleLongPressLoading);
            InputManager.Instance.stateMachine.leavingDoubleLongPressOnPlayableSurface.Unregister(OnLeavingDoubleLongPressDoubleDrag);
            InputManager.Instance.stateMachine.leavingDoubleLongPressOneSideContinued.Unregister(OnLeavingDoubleLongPressSimpleDrag);
            InputManager.Instance.stateMachine.enteringDoubleDragging.Unregister(OnEnteringDoubleDrag);

            InputManager.Instance.stateMachine.leavingDoubleSlideOnPlayableSurface.Unregister(OnLeavingDoubleSlideDrag);
            InputManager.Instance.stateMachine.leavingDoubleTap.Unregister(OnLeaveDoubleTap);

            _registeredOnExitScene = false;

            // Camera data listening is stopped in the same exit-gated branch as the
            // unsubscriptions.
            CameraController.Instance.GetComponent<TouchInputController>().EnableCameraInputs(false);
        }
    }

    /// <summary>
    /// Setup for suscriptions to state machine
    /// </summary>
    private void Awake()
    {
        // Each Register here needs a matching Unregister in OnDestroy, or the state machine keeps
        // calling this destroyed component.
        InGameScene.Instance.InGameInputControllerInstance = this;
        InputManager.Instance.stateMachine.leavingDraggingOnPlayableScene.Register(OnLeavingCameraDrag);
        InputManager.Instance.stateMachine.beganPositionChanged += OnStateMachineBeganPositionReseted;
        InputManager.Instance.stateMachine.updatingStateMachine += OnStateMachineUpdate;
        InputManager.Instance.stateMachine.leavingTap.Register(OnLeaveTap);

        InputManager.Instance.stateMachine.enteringDraggingOnPlayableScene.Register(OnEnteringDrag);
        InputManager.Instance.stateMachine.leavingSimpleLongPressLoadingOnContextualWeapon.Register(OnLeavingSimpleLongPressLoadingOnContextualPower);

        InputManager.Instance.stateMachine.enteringSimpleLongPressLoading.Register(OnEnteringSimpleLongPressLoading);
        InputManager.Instance.stateMachine.leavingSimpleLongPressLoading.Register(OnLeavingSimpleLongPressLoading);

        InputManager.Instance.stateMachine.leavingDoubleLongPressLoadingOneSide.Register(OnLeavingSimpleLongPressDrag);

        InputManager.Instance.stateMachine.enteringDoubleLongPressLoading.Register(OnEnteringDoubleLongPressLoading);
        InputManager.Instance.stateMachine.leavingDoubleLongPressLoading.Register(OnLeavingDoubleLongPressLoading);
        InputManager.Instance.stateMachine.leavingDoubleLongPressOnPlayableSurface.Register(OnLeavingDoubleLongPressDoubleDrag);
        InputManager.Instance.stateMachine.leavingDoubleLongPressOneSideContinued.Register(OnLeavingDoubleLongPressSimpleDrag);
        InputManager.Instance.stateMachine.enteringDoubleDragging.Register(OnEnteringDoubleDrag);

        InputManager.Instance.stateMachine.leavingDoubleSlideOnPlayableSurface.Register(OnLeavingDoubleSlideDrag);
        InputManager.Instance.stateMachine.leavingDoubleTap.Register(OnLeaveDoubleTap);
    }

    /// <summary>
    /// Start to check the process of exit scene
    /// </summary>
    private void Start()
    {
        // This only arms the flag that OnDestroy checks before unsubscribing.
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
    }

    /// <summary>
    /// When exit scene process has been fired, save bool
    /// </summary>
    private void OnStartExitScene()
    {
        _registeredOnExitScene = true;
    }

    /// <summary>
    /// When the state machine updates, act regarding state and current input
    /// </summary>
    private void OnStateMachineUpdate(Vector2 gesturePosition, InputStateMachine.EInputState eCurrentState)
    {
        // TAP, DOUBLE_TAP and any state not listed fall into default and do nothing per update.
        switch (eCurrentState)
        {
            // No contextual input detected 
            case InputStateMachine.EInputState.TAP:
            case InputStateMachine.EInputState.DOUBLE_TAP:
            default:
            {
                break;
            }

            // With auto-fire on, a finger held still keeps firing the tap weapon
            case InputStateMachine.EInputState.WAITING_LONG_PRESS_DETECTION:
            {
                if (_autoFireOverridden)
                {
                    weaponTapEvents.Tap();
                }
                break;
            }

            // Weapon equip input processing
            case InputStateMachine.EInputState.LONG_PRESS_LOADING:
            {
                // Runs on every update while in this state, so equippedWeapon and its
                // originalWeapon must be non-null for the whole long press.
                WeaponInstantiator.Instance.ActionMode(WeaponWheelData.Instance.equippedWeapon, WeaponWheelData.Instance.equippedWeapon.originalWeapon.GetMode());

                // Raised on every update in this state, so subscribers must tolerate repeated
                // calls.
                weaponSimpleLongPressEvents.FinishLoading();
                break;
            }

            case InputStateMachine.EInputState.LONG_PRESS_DRAG:
            {
                weaponSimpleLongPressEvents.Move();
                break;
            }

            // Double weapon equip input processing
            case InputStateMachine.EInputState.DOUBLE_LONG_PRESS_LOADING:
            {
                // The double long press passes no weapon, only the DedeLaBraise mode.
                WeaponInstantiator.Instance.ActionMode(null, WindowControlWeapon.DedeLaBraise.GetMode());

                weaponDoubleLongPressEvents.FinishLoading();
                break;
            }

            case InputStateMachine.EInputState.DOUBLE_LONG_PRESS_DRAG:
            {
                weaponDoubleLongPressEvents.Move();
                break;
            }

            // A one-finger drag during a double long press forwards nothing per frame. Only
            // OnLeavingDoubleLongPressSimpleDrag reacts to it.
            case InputStateMachine.EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG:
            {
                break;
            }

            // Double slide input processing
            case InputStateMachine.EInputState.DOUBLE_DRAG:
            {
                weaponDoubleSlideEvents.Move();
                break;
            }


            // Camera rotation input processing. Now points a cursor target
            case InputStateMachine.EInputState.DRAG:
            {
                // Camera Move is forwarded whatever _currentInGameState holds.
                cameraEvents.Move();
                break;
            }
        }
    }

    /// <summary>
    /// When a tap ends cleanly, tries to activate his weapon if targetting
    /// </summary>
    private void OnStateMachineBeganPositionReseted(Vector2 position)
    {
        // A new gesture starts with no mode, so its tap can reach the weapon.
        _previousState = InputStateMachine.EInputState.ZERO_FINGER;
        _currentInGameState = EInGameState.NONE;
    }

    /// <summary>
    /// Method called when player is far from his character and wants to shoot on the place he targets
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeaveTap(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // A tap fires the weapon only if no drag or long-press mode was entered during the
        // gesture.
        switch (_currentInGameState)
        {
            case EInGameState.NONE:
            {
                weaponTapEvents.Tap();
                break;
            }

            default:
            {
                break;
            }
        }
    }

    /// <summary>
    /// A clean two-finger tap fires the double long press weapon at once.
    /// </summary>
    private void OnLeaveDoubleTap(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        weaponDoubleLongPressTapEvents.Tap();
    }

    /// <summary>
    /// Player has just entered a camera drag mode (no interaction)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnEnteringDrag(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        _currentInGameState = EInGameState.DRAG_CAMERA;
        cameraEvents.Begin();
    }

    /// <summary>
    /// Current drag cycle has ended. Stop forwarding orders to our sliding actions.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingCameraDrag(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // End is raised on every exit from the camera drag, with no Cancel path.
        cameraEvents.End();
    }

    /// <summary>
    /// Entering a long press to send the power of the weapon in the air
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingSimpleLongPressLoadingOnContextualPower(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // Leaving the contextual long-press load hides the same popup that ShowLongpress opened.
        GameplayLongpressWeaponUI.Instance.HideLongpress();
    }

    /// <summary>
    /// First pressure on the screen for long press weapon
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnEnteringSimpleLongPressLoading(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // Setting this mode stops the later tap exit from firing the tap weapon.
        _currentInGameState = EInGameState.LOAD_LONG_PRESS;
        weaponSimpleLongPressEvents.Begin();

        // The popup is anchored where the finger was when loading began.
        GameplayLongpressWeaponUI.Instance.ShowLongpress(WeaponWheelData.Instance.equippedWeapon.originalWeapon.displayName, InputManager.Instance.GesturePosition);
    }

    /// <summary>
    /// Player has ended loading long press. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingSimpleLongPressLoading(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        GameplayLongpressWeaponUI.Instance.HideLongpress();
    }

    /// <summary>
    /// Player has ended a drag while in mode long press drag. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingSimpleLongPressDrag(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // Leaving straight from the loading state means the press never reached dragging, so it is
        // cancelled instead of ended.
        if (fromState == InputStateMachine.EInputState.LONG_PRESS_LOADING)
        {
            weaponSimpleLongPressEvents.Cancel();
        }
        else
        {
            weaponSimpleLongPressEvents.End();
        }
    }

    /// <summary>
    /// First pressure on the screen for double long press weapon
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnEnteringDoubleLongPressLoading(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        _currentInGameState = EInGameState.LOAD_DOUBLE_LONG_PRESS;
        weaponDoubleLongPressEvents.Begin();

        // Two names are shown: the DedeLaBraise name and the equipped weapon's name.
        GameplayLongpressWeaponUI.Instance.ShowLongpress(WindowControlWeapon.DedeLaBraise.displayName, WeaponWheelData.Instance.equippedWeapon.originalWeapon.displayName, InputManager.Instance.GesturePosition);
    }

    /// <summary>
    /// Player has ended loading double long press. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingDoubleLongPressLoading(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        GameplayLongpressWeaponUI.Instance.HideLongpress();
    }

    /// <summary>
    /// Player has ended a double drag while in mode double long press drag. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingDoubleLongPressDoubleDrag(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // Leaving straight from double loading cancels the effect. Leaving from the drag ends it.
        if(fromState == InputStateMachine.EInputState.DOUBLE_LONG_PRESS_LOADING)
        {
            weaponDoubleLongPressEvents.Cancel();
        }
        else
        {
            weaponDoubleLongPressEvents.End();
        }
    }

    /// <summary>
    /// Player has ended a double-simple simple-drag while in mode double long press drag. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingDoubleLongPressSimpleDrag(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // This checks toState rather than fromState. Going back to loading or to the two-finger
        // drag means the double press goes on, so only this leg is cancelled. Any other
        // destination ends it.
        if(InputStateMachine.EInputState.DOUBLE_LONG_PRESS_LOADING == toState || InputStateMachine.EInputState.DOUBLE_LONG_PRESS_DRAG == toState)
        {
            weaponDoubleLongPressEvents.Cancel();
        }
        else
        {
            weaponDoubleLongPressEvents.End();
        }
    }

    /// <summary>
    /// Player has just entered a double drag mode (no interaction)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnEnteringDoubleDrag(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        _currentInGameState = EInGameState.DOUBLE_DRAG_DOUBLE_LONG_PRESS;
        weaponDoubleSlideEvents.Begin();
    }

    /// <summary>
    /// Player has ended a double slide sliding action. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="fromState"></param>
    /// <param name="word"></param>
    /// <param name="toState"></param>
    private void OnLeavingDoubleSlideDrag(InputStateMachine.InputState sender, InputStateMachine.EInputState fromState, InputStateMachine.EInputStateTransition word, InputStateMachine.EInputState toState)
    {
        // End is raised on every exit from the double slide, with no Cancel path.
        weaponDoubleSlideEvents.End();
    }
}
