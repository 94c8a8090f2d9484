/*
 * Turns raw touch or mouse input into gesture states each frame and raises events as the gesture
 * moves between them. Awake builds one InputState per EInputState value and a transition table
 * indexed by the state being left, then hooks the named events onto those states. Each Update may
 * switch the low-level recognizer (only while no finger is down). It compares the finger count
 * with last frame's to pick one transition word, then applies CORRECTING_FINGER_COUNT until the
 * state's finger count matches the real one. Transit raises the old state's leaving event, then
 * the began-position event when asked, then the new state's entering event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InputStateMachine : MonoBehaviour, IEnumerable<InputStateMachine.InputState>
{
    #region EInputState
    /// <summary>
    /// Single-finger states come first, then two-finger states, then plain counts from three to ten
    /// fingers. ZERO_FINGER is 0, so default(EInputState) means no touch. Values run from 0 to 20.
    /// </summary>
    public enum EInputState
    {
        ZERO_FINGER = 0,

        /// <summary>
        /// TAP and DOUBLE_TAP last a single frame: they are entered on a lift and corrected to
        /// ZERO_FINGER in the same Update, because the finger counts they stand for (1 and 2) no
        /// longer match.
        /// </summary>
        TAP,
        WAITING_LONG_PRESS_DETECTION,
        LONG_PRESS_LOADING,
        LONG_PRESS_DRAG,
        DRAG,

        DOUBLE_TAP,
        WAITING_DOUBLE_TAP_DETECTION,
        WAITING_DOUBLE_LONG_PRESS_DETECTION,
        DOUBLE_LONG_PRESS_LOADING,
        DOUBLE_LONG_PRESS_DRAG,
        DOUBLE_LONG_PRESS_SIMPLE_DRAG,
        DOUBLE_DRAG,
        
        /// <summary>
        /// Reached only by adding fingers; lifting any finger from one of these states goes
        /// straight to ZERO_FINGER.
        /// </summary>
        THREE_FINGERS,
        FOUR_FINGERS,
        FIVE_FINGERS,
        SIX_FINGERS,
        SEVEN_FINGERS,
        EIGHT_FINGERS,
        NINE_FINGERS,
        TEN_FINGERS
    }
    #endregion

    /// <summary>
    /// Words of the transition table; Update sends at most one of the first four per frame, then
    /// CORRECTING_FINGER_COUNT up to ten times.
    /// </summary>
    public enum EInputStateTransition
    {
        FINGER_ADDED = 0,
        FINGER_REMOVED,
        FINGER_MOVED,
        FINGER_STEADY,
        CORRECTING_FINGER_COUNT
    }

    /// <summary>
    /// With these values one dot is 2.54 / 200 = 0.0127 cm.
    /// </summary>
    private const float _defaultDpi = 200f;
    private const float _centimetersPerInches = 2.54f;

    /// <summary>
    /// Lets the touch recognizer take over inside the editor; outside the editor touch is chosen
    /// whenever touches exist.
    /// </summary>
    [SerializeField] private bool _UseTouchInputInEditor;

    private static InputStateMachine _instance;

    /// <summary>
    /// Indexed by (int)EInputState, one entry per enum value.
    /// </summary>
    private InputState[] _states;
    /// <summary>
    /// First index is the state being left; Transit takes the first entry in that row with the
    /// matching word, and a word with no entry leaves the state unchanged.
    /// </summary>
    private InputStateTransition[][] _transitions;
    private EInputState _currentState;
    private ILowLevelInputRecognizer[] _possibleInputsrecognizers;
    /// <summary>
    /// Replaced only while _currentState is ZERO_FINGER, so a gesture keeps one device from start
    /// to end.
    /// </summary>
    private ILowLevelInputRecognizer _currentLowLevelRecognizer;
    /// <summary>
    /// Seconds since the last transition built with resetGesture; compared with the current state's
    /// SteadyDuration.
    /// </summary>
    private float _currentSteadyDuration;
    /// <summary>
    /// Keeps beganPositionChanged to one raise per Update even when several resetting transitions
    /// chain in that frame.
    /// </summary>
    private bool _beganPositionChangedEventHasAlreadyBeenCalledThisFrame;
    /// <summary>
    /// Centimetres per screen dot, set once in Awake; movement in dots is multiplied by it before
    /// the steady check.
    /// </summary>
    private float _centimetersPerDots;


    /// <summary>
    /// Raised at the end of each unlocked Update with the recognizer's position and the state left
    /// after all transitions.
    /// </summary>
    public event System.Action<Vector2, EInputState> updatingStateMachine;
    /// <summary>
    /// Raised with the gesture position when a transition built with resetGesture true fires.
    /// </summary>
    public event System.Action<Vector2> beganPositionChanged;

    public delegate void StateTransitionDelegate(InputState sender, EInputState fromState, EInputStateTransition word, EInputState toState);
    public delegate void StateUpdateDelegate(InputState sender, EInputState inState);

    #region Named state transitions
    /// <summary>
    /// Each named event is hooked onto state events by Bind in Awake and reads its handlers when
    /// raised, so handlers registered later are still called.
    /// </summary>
    public readonly RegistrableEvent<StateTransitionDelegate> leavingTap = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> enteringDraggingOnPlayableScene = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDraggingOnPlayableScene = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> enteringSimpleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingSimpleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    /// <summary>
    /// Bound to leaving LONG_PRESS_DRAG, the drag that follows a loaded long press.
    /// </summary>
    public readonly RegistrableEvent<StateTransitionDelegate> leavingSimpleLongPressLoadingOnContextualWeapon = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressLoadingOneSide = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> enteringDoubleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressOnPlayableSurface = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressOneSideContinued = new RegistrableEvent<StateTransitionDelegate>();
    /// <summary>
    /// The only way into DOUBLE_DRAG is moving while in WAITING_DOUBLE_LONG_PRESS_DETECTION.
    /// </summary>
    public readonly RegistrableEvent<StateTransitionDelegate> enteringDoubleDragging = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleSlideOnPlayableSurface = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleTap = new RegistrableEvent<StateTransitionDelegate>();
    #endregion

    #region InputType
    public enum EInputType
    {
        MOUSE, 
        TOUCH,
        PAD
    }

    /// <summary>
    /// Raised with the old and new type when Update switches recognizers; static, so listeners
    /// subscribe without an instance.
    /// </summary>
    public static event System.Action<EInputType, EInputType> inputHasChanged;
    /// <summary>
    /// Static, so a new InputStateMachine starts with the last type seen; Awake picks its first
    /// recognizer from it.
    /// </summary>
    static EInputType _currentInputType = EInputType.MOUSE;

    public static EInputType CurrentInputType
    {
        get
        {
            return _currentInputType;
        }
    }
    #endregion


    /// <summary>
    /// Raises per-state events to subscribers. Each raise method checks for null subscribers first.
    /// </summary>
    public class InputState
    {
        public event StateTransitionDelegate enteringState;
        public event StateTransitionDelegate leavingState;
        public event StateUpdateDelegate updatingState;

        private EInputState _state;
        /// <summary>
        /// Settable, so the steady duration can change after construction.
        /// </summary>
        public float SteadyDuration{ get { return this._steadyDuration; } set { this._steadyDuration = value; }}
        public float SteadyMaxDistance { get { return this._steadyMaxDistance; } }
        /// <summary>
        /// Seconds the fingers must stay within SteadyMaxDistance before FINGER_STEADY; Awake gives
        /// infinity to every state but the two waiting ones, so no other state meets that word.
        /// </summary>
        private float _steadyDuration;
        /// <summary>
        /// In centimetres; Update converts the recognizer's movement from dots before comparing.
        /// </summary>
        private float _steadyMaxDistance;

        public InputState(EInputState state, float steadyDuration, float steadyMaxDistance)
        {
            this._state = state;
            this._steadyDuration = steadyDuration;
            this._steadyMaxDistance = steadyMaxDistance;
        }

        public void EnteringState(EInputStateTransition word, EInputState fromState)
        {
            if(enteringState != null)
            {
                // enteringState reports this state as the destination. leavingState reports it as
                // the origin.
                enteringState(this, fromState, word, _state);
            }
        }

        /// <summary>
        /// Transit calls this before _currentState changes, so handlers run while the machine still
        /// holds the old state.
        /// </summary>
        public void LeavingState(EInputStateTransition word, EInputState toState)
        {
            if(leavingState != null)
            {
                leavingState(this, _state, word, toState);
            }
        }

        /// <summary>
        /// Update calls this once a frame, on the current state only.
        /// </summary>
        public void UpdatingState()
        {
            if(updatingState != null)
            {
                updatingState(this, _state);
            }
        }
    }

    
    public class InputStateTransition
    {
        private EInputStateTransition _word;
        private EInputState _previousState;
        private EInputState _nextState;
        /// <summary>
        /// Tell Transit to raise beganPositionChanged (once a frame at most) and to zero the steady
        /// timer.
        /// </summary>
        private bool _resetBeganPosition;
        private bool _resetCurrentSteadyDuration;

        public InputStateTransition(EInputState previousState, EInputStateTransition word, EInputState nextState)
        {
            this._previousState = previousState;
            this._word = word;
            this._nextState = nextState;
        }

        /// <summary>
        /// One flag sets both reset options. The three-argument constructor leaves both false.
        /// </summary>
        public InputStateTransition(EInputState previousState, EInputStateTransition word, EInputState nextState, bool resetGesture)
        {
            this._previousState = previousState;
            this._word = word;
            this._nextState = nextState;
            this._resetBeganPosition = resetGesture;
            this._resetCurrentSteadyDuration = resetGesture;
        }

        public EInputState PreviousState { get { return _previousState; } }
        public EInputStateTransition Word { get { return _word; } }
        public EInputState NextState { get { return _nextState; } }
        public bool ResetBeganPosition { get { return _resetBeganPosition; } }
        public bool ResetCurrentSteadyDuration { get { return _resetCurrentSteadyDuration; } }


    }

    /// <summary>
    /// Common interface over the touch and mouse recognizers. ShouldBeMe receives the editor touch
    /// flag.
    /// </summary>
    private interface ILowLevelInputRecognizer
    {
        /// <summary>
        /// Refreshes the pressed flags from the device for this frame and returns them.
        /// </summary>
        bool[] UpdateUpAndDown();
        /// <summary>
        /// Records the position that MovementSinceLastSnapshot, in screen dots, is measured from.
        /// </summary>
        void TakeSnapshot();
        float MovementSinceLastSnapshot { get; }
        int NumberOfFinger { get; }
        EInputType InputType { get; }
        bool ShouldBeMe(bool touchControlInEditor);
        Vector2 Position { get; }
    }

    private partial class TouchLowLevelInputRecognizer : ILowLevelInputRecognizer
    {
        /// <summary>
        /// Indexed by finger id; ids 10 and above have no slot.
        /// </summary>
        private bool[] _buttonsPressed = new bool[10];
        /// <summary>
        /// Set at a finger's Began phase and kept until that id begins again.
        /// </summary>
        private bool[] _wasOutOfScreen = new bool[10];
        private Vector2 _position;
        private Vector2 _snapshot;

        /// <summary>
        /// Which finger ids are down this frame; a finger that went down outside the screen is ignored until lifted.
        /// </summary>
        public bool[] UpdateUpAndDown()
        {
            // Screen rectangle in pixels; a touch that begins outside it is ignored for its whole
            // press.
            Rect screen = new Rect(0, 0, Screen.width, Screen.height);
            Vector2 sum = Vector2.zero;
            int count = 0;
            for (int i = 0; i < _buttonsPressed.Length; i++)
            {
                // Cleared each frame so an id absent from Input.touches counts as up.
                _buttonsPressed[i] = false;
            }
            foreach (Touch touch in Input.touches)
            {
                // Ids without a slot are left out of both the position and the count.
                if (touch.fingerId >= _buttonsPressed.Length)
                {
                    continue;
                }
                if (touch.phase == TouchPhase.Began)
                {
                    // Decided once per press at Began; a finger that later slides off screen keeps
                    // counting.
                    _wasOutOfScreen[touch.fingerId] = !screen.Contains(touch.position);
                }
                if (_wasOutOfScreen[touch.fingerId])
                {
                    continue;
                }
                // The position averages every counted touch, ending ones included: fingers at
                // (100, 200) and (300, 400) give (200, 300).
                sum += touch.position;
                count++;
                // A finger ending this frame still weighs in the position but is not pressed, so
                // NumberOfFinger drops in this frame.
                _buttonsPressed[touch.fingerId] = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
            }
            // With no counted touch the last position is kept, so a lift reports where the finger
            // was.
            if (count > 0)
            {
                _position = sum / count;
            }
            return _buttonsPressed;
        }

        public void TakeSnapshot()
        {
            _snapshot = _position;
        }

        public float MovementSinceLastSnapshot
        {
            get
            {
                return (_position - _snapshot).magnitude;
            }
        }

        public Vector2 Position
        {
            get
            {
                return _position;
            }
        }

        public int NumberOfFinger
        {
            get
            {
                // Counts pressed ids, so an ignored off-screen finger adds nothing.
                return Array.FindAll(_buttonsPressed, b => b).Length;
            }
        }

        public EInputType InputType
        {
            get
            {
                return EInputType.TOUCH;
            }
        }

        public bool ShouldBeMe(bool touchControlInEditor)
        {
            return Input.touchCount > 0 && (touchControlInEditor || !Application.isEditor);
        }
    }

    private partial class MouseLowLevelInputRecognizer : ILowLevelInputRecognizer
    {
        /// <summary>
        /// 0 when no button is held; button n stands for n + 1 fingers.
        /// </summary>
        private int _currentPressedButton;
        /// <summary>
        /// Left, right and middle buttons, by Input.GetMouseButton index.
        /// </summary>
        private bool[] _buttonsPressed = new bool[3];
        private Vector2 _snapshot;

        public bool[] UpdateUpAndDown()
        {
            _currentPressedButton = 0;
            // Scanned from the highest button down, so the lowest held button decides: left and
            // right together give 1 finger, right alone 2, middle alone 3.
            for (int i = _buttonsPressed.Length - 1; i >= 0; i--)
            {
                _buttonsPressed[i] = Input.GetMouseButton(i);
                if (_buttonsPressed[i])
                {
                    _currentPressedButton = i + 1;
                }
            }
            return _buttonsPressed;
        }

        public void TakeSnapshot()
        {
            _snapshot = Position;
        }

        public float MovementSinceLastSnapshot
        {
            get
            {
                return (Position - _snapshot).magnitude;
            }
        }

        public Vector2 Position
        {
            get
            {
                // Input.mousePosition is a Vector3; the conversion drops its z.
                return Input.mousePosition;
            }
        }

        public int NumberOfFinger
        {
            get
            {
                return _currentPressedButton;
            }
        }

        public EInputType InputType
        {
            get
            {
                return EInputType.MOUSE;
            }
        }

        public bool ShouldBeMe(bool touchControlInEditor)
        {
            // Touch keeps priority: the mouse is chosen only when no touch exists and a button is
            // held.
            return Input.touchCount == 0 && (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2));
        }
    }

    #region MonoBehaviour
    /// <summary>
    /// Half a second within _steadyMaxCentimeters turns a waiting state into a long press.
    /// </summary>
    private const float _steadyLongPressDuration = 0.5f;
    private const float _steadyMaxCentimeters = 0.5f;

    private void Awake()
    {
        _instance = this;
        // Screen.dpi is 0 where the platform cannot tell. At 400 dpi this gives 2.54 / 400 =
        // 0.00635 cm per dot, so the 0.5 cm steady limit is about 79 dots.
        _centimetersPerDots = _centimetersPerInches / (Screen.dpi > 0f ? Screen.dpi : _defaultDpi);

        int count = Enum.GetValues(typeof(EInputState)).Length;
        _states = new InputState[count];
        for (int i = 0; i < count; i++)
        {
            // Only the two waiting states can time out into FINGER_STEADY; the others get
            // infinity, which _currentSteadyDuration never reaches.
            bool waiting = (EInputState)i == EInputState.WAITING_LONG_PRESS_DETECTION || (EInputState)i == EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION;
            _states[i] = new InputState((EInputState)i, waiting ? _steadyLongPressDuration : Mathf.Infinity, _steadyMaxCentimeters);
        }

        // Each state has at most one row per word. A quick tap runs ZERO_FINGER to
        // WAITING_LONG_PRESS_DETECTION on the press, then TAP on the lift and ZERO_FINGER by
        // correction in that same frame.
        InputStateTransition[] all = new InputStateTransition[]
        {
            new InputStateTransition(EInputState.ZERO_FINGER, EInputStateTransition.FINGER_ADDED, EInputState.WAITING_LONG_PRESS_DETECTION, true),
            new InputStateTransition(EInputState.WAITING_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_MOVED, EInputState.DRAG),
            new InputStateTransition(EInputState.WAITING_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_STEADY, EInputState.LONG_PRESS_LOADING),
            new InputStateTransition(EInputState.WAITING_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_REMOVED, EInputState.TAP),
            new InputStateTransition(EInputState.WAITING_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_ADDED, EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, true),
            new InputStateTransition(EInputState.WAITING_LONG_PRESS_DETECTION, EInputStateTransition.CORRECTING_FINGER_COUNT, EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, true),
            new InputStateTransition(EInputState.TAP, EInputStateTransition.CORRECTING_FINGER_COUNT, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.LONG_PRESS_LOADING, EInputStateTransition.FINGER_MOVED, EInputState.LONG_PRESS_DRAG),
            new InputStateTransition(EInputState.LONG_PRESS_LOADING, EInputStateTransition.FINGER_REMOVED, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.LONG_PRESS_LOADING, EInputStateTransition.FINGER_ADDED, EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, true),
            new InputStateTransition(EInputState.LONG_PRESS_DRAG, EInputStateTransition.FINGER_REMOVED, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.DRAG, EInputStateTransition.FINGER_REMOVED, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.DRAG, EInputStateTransition.FINGER_ADDED, EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, true),
            new InputStateTransition(EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_MOVED, EInputState.DOUBLE_DRAG),
            new InputStateTransition(EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_STEADY, EInputState.DOUBLE_LONG_PRESS_LOADING),
            new InputStateTransition(EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_REMOVED, EInputState.WAITING_DOUBLE_TAP_DETECTION),
            new InputStateTransition(EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, EInputStateTransition.FINGER_ADDED, EInputState.THREE_FINGERS),
            new InputStateTransition(EInputState.WAITING_DOUBLE_LONG_PRESS_DETECTION, EInputStateTransition.CORRECTING_FINGER_COUNT, EInputState.WAITING_DOUBLE_TAP_DETECTION),
            new InputStateTransition(EInputState.WAITING_DOUBLE_TAP_DETECTION, EInputStateTransition.FINGER_REMOVED, EInputState.DOUBLE_TAP),
            new InputStateTransition(EInputState.WAITING_DOUBLE_TAP_DETECTION, EInputStateTransition.CORRECTING_FINGER_COUNT, EInputState.DOUBLE_TAP),
            new InputStateTransition(EInputState.WAITING_DOUBLE_TAP_DETECTION, EInputStateTransition.FINGER_MOVED, EInputState.DRAG),
            new InputStateTransition(EInputState.DOUBLE_TAP, EInputStateTransition.CORRECTING_FINGER_COUNT, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.DOUBLE_LONG_PRESS_LOADING, EInputStateTransition.FINGER_MOVED, EInputState.DOUBLE_LONG_PRESS_DRAG),
            new InputStateTransition(EInputState.DOUBLE_LONG_PRESS_LOADING, EInputStateTransition.FINGER_REMOVED, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.DOUBLE_LONG_PRESS_DRAG, EInputStateTransition.FINGER_REMOVED, EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG),
            new InputStateTransition(EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG, EInputStateTransition.FINGER_ADDED, EInputState.DOUBLE_LONG_PRESS_DRAG),
            new InputStateTransition(EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG, EInputStateTransition.FINGER_REMOVED, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG, EInputStateTransition.CORRECTING_FINGER_COUNT, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.DOUBLE_DRAG, EInputStateTransition.FINGER_REMOVED, EInputState.ZERO_FINGER),
            new InputStateTransition(EInputState.DOUBLE_DRAG, EInputStateTransition.FINGER_ADDED, EInputState.THREE_FINGERS),
        };
        List<InputStateTransition> transitions = new List<InputStateTransition>(all);
        // From three to nine fingers each added finger steps up one state; TEN_FINGERS has no step
        // up, and every lift from these states leads to ZERO_FINGER.
        for (EInputState many = EInputState.THREE_FINGERS; many <= EInputState.TEN_FINGERS; many++)
        {
            if (many < EInputState.TEN_FINGERS)
            {
                // many + 1 is the next count, as FOUR_FINGERS after THREE_FINGERS.
                transitions.Add(new InputStateTransition(many, EInputStateTransition.FINGER_ADDED, many + 1));
                transitions.Add(new InputStateTransition(many, EInputStateTransition.CORRECTING_FINGER_COUNT, many + 1));
            }
            transitions.Add(new InputStateTransition(many, EInputStateTransition.FINGER_REMOVED, EInputState.ZERO_FINGER));
        }
        _transitions = new InputStateTransition[count][];
        for (int i = 0; i < count; i++)
        {
            // FindAll keeps list order, so each row lists its transitions as written above.
            _transitions[i] = transitions.FindAll(t => (int)t.PreviousState == i).ToArray();
        }

        Bind(leavingTap, false, EInputState.TAP);
        Bind(enteringDraggingOnPlayableScene, true, EInputState.DRAG);
        Bind(leavingDraggingOnPlayableScene, false, EInputState.DRAG);
        Bind(enteringSimpleLongPressLoading, true, EInputState.LONG_PRESS_LOADING);
        // A finger moving during loading raises this, since LONG_PRESS_DRAG is outside its
        // one-state group; the one-side event below does not fire for that move because its group
        // holds both states.
        Bind(leavingSimpleLongPressLoading, false, EInputState.LONG_PRESS_LOADING);
        Bind(leavingSimpleLongPressLoadingOnContextualWeapon, false, EInputState.LONG_PRESS_DRAG);
        // The one-finger ("one side") long press, loading then dragging, ends or is cancelled here.
        Bind(leavingDoubleLongPressLoadingOneSide, false, EInputState.LONG_PRESS_LOADING, EInputState.LONG_PRESS_DRAG);
        Bind(enteringDoubleLongPressLoading, true, EInputState.DOUBLE_LONG_PRESS_LOADING);
        Bind(leavingDoubleLongPressLoading, false, EInputState.DOUBLE_LONG_PRESS_LOADING);
        // Its group spans all three double-long-press states, so it fires only when the gesture
        // leaves them for ZERO_FINGER, not on moves between them.
        Bind(leavingDoubleLongPressOnPlayableSurface, false, EInputState.DOUBLE_LONG_PRESS_LOADING, EInputState.DOUBLE_LONG_PRESS_DRAG, EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG);
        // The double long press itself ends above; this leg only tells when a second finger comes back.
        _states[(int)EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG].leavingState += delegate(InputState sender, EInputState fromState, EInputStateTransition word, EInputState toState)
        {
            if (leavingDoubleLongPressOneSideContinued.Handlers != null && toState == EInputState.DOUBLE_LONG_PRESS_DRAG)
            {
                leavingDoubleLongPressOneSideContinued.Handlers(sender, fromState, word, toState);
            }
        };
        Bind(enteringDoubleDragging, true, EInputState.DOUBLE_DRAG);
        Bind(leavingDoubleSlideOnPlayableSurface, false, EInputState.DOUBLE_DRAG);
        Bind(leavingDoubleTap, false, EInputState.DOUBLE_TAP);

        // Array order matters: Update tries touch before mouse when both could claim the input.
        _possibleInputsrecognizers = new ILowLevelInputRecognizer[] { new TouchLowLevelInputRecognizer(), new MouseLowLevelInputRecognizer() };
        // The starting recognizer follows the static input type, MOUSE unless changed before.
        _currentLowLevelRecognizer = _possibleInputsrecognizers[_currentInputType == EInputType.TOUCH ? 0 : 1];
    }

    /// <summary>
    /// Raises the named event when the gesture enters (or leaves) the group of states from outside it.
    /// </summary>
    private void Bind(RegistrableEvent<StateTransitionDelegate> named, bool entering, params EInputState[] group)
    {
        // Reads named.Handlers each time it runs, not once when bound.
        StateTransitionDelegate raise = delegate(InputState sender, EInputState fromState, EInputStateTransition word, EInputState toState)
        {
            // Checks the other end of the transition: fromState when entering, toState when
            // leaving.
            if (named.Handlers != null && Array.IndexOf(group, entering ? fromState : toState) < 0)
            {
                named.Handlers(sender, fromState, word, toState);
            }
        };
        foreach (EInputState state in group)
        {
            if (entering)
            {
                _states[(int)state].enteringState += raise;
            }
            else
            {
                _states[(int)state].leavingState += raise;
            }
        }
    }

    /// <summary>
    /// Finger count each state stands for, compared with the real count in Update.
    /// WAITING_DOUBLE_TAP_DETECTION and DOUBLE_LONG_PRESS_SIMPLE_DRAG count 1 because one of two
    /// fingers has lifted; FIVE_FINGERS gives 3 + (15 - 13) = 5.
    /// </summary>
    private static int FingersOf(EInputState state)
    {
        if (state == EInputState.ZERO_FINGER)
        {
            return 0;
        }
        // TAP through DRAG sit below DOUBLE_TAP in the enum and count as one finger.
        if (state < EInputState.DOUBLE_TAP || state == EInputState.DOUBLE_LONG_PRESS_SIMPLE_DRAG || state == EInputState.WAITING_DOUBLE_TAP_DETECTION)
        {
            return 1;
        }
        return state < EInputState.THREE_FINGERS ? 2 : 3 + (state - EInputState.THREE_FINGERS);
    }

    private void Update()
    {
        // Locked (a tutorial's popup is up): the fingers start no gesture, fire no weapon, move no camera.
        if (Boot.TactileState == ETactileState.E_LOCK)
        {
            return;
        }
        // Reset each unlocked frame so one beganPositionChanged can be raised in it.
        _beganPositionChangedEventHasAlreadyBeenCalledThisFrame = false;
        // Recognizers change only between gestures, so a touch arriving during a mouse drag is not
        // taken until the drag ends.
        if (_currentState == EInputState.ZERO_FINGER)
        {
            foreach (ILowLevelInputRecognizer recognizer in _possibleInputsrecognizers)
            {
                if (recognizer != _currentLowLevelRecognizer && recognizer.ShouldBeMe(_UseTouchInputInEditor))
                {
                    EInputType oldType = _currentInputType;
                    _currentLowLevelRecognizer = recognizer;
                    _currentInputType = recognizer.InputType;
                    if (inputHasChanged != null)
                    {
                        inputHasChanged(oldType, _currentInputType);
                    }
                    break;
                }
            }
        }

        // Read before UpdateUpAndDown, so it is last frame's count.
        int previousFingers = _currentLowLevelRecognizer.NumberOfFinger;
        _currentLowLevelRecognizer.UpdateUpAndDown();
        int fingers = _currentLowLevelRecognizer.NumberOfFinger;
        Vector2 position = _currentLowLevelRecognizer.Position;
        // Grows every frame; only transitions built with resetGesture zero it.
        _currentSteadyDuration += Time.deltaTime;

        InputState current = _states[(int)_currentState];
        // One word per frame, by priority: more fingers, fewer fingers, a move beyond
        // SteadyMaxDistance since the last snapshot, then holding long enough.
        if (fingers > previousFingers)
        {
            Transit(EInputStateTransition.FINGER_ADDED, position);
        }
        else if (fingers < previousFingers)
        {
            Transit(EInputStateTransition.FINGER_REMOVED, position);
        }
        else if (_currentLowLevelRecognizer.MovementSinceLastSnapshot * _centimetersPerDots > current.SteadyMaxDistance)
        {
            // At 200 dpi a move of more than about 39 dots (0.5 / 0.0127) since the last
            // transition counts as moved.
            Transit(EInputStateTransition.FINGER_MOVED, position);
        }
        else if (_currentSteadyDuration >= current.SteadyDuration)
        {
            // A finger held still for 0.5 s in WAITING_LONG_PRESS_DETECTION becomes
            // LONG_PRESS_LOADING here.
            Transit(EInputStateTransition.FINGER_STEADY, position);
        }
        // Two fingers landing in one frame go from WAITING_LONG_PRESS_DETECTION (1) to
        // WAITING_DOUBLE_LONG_PRESS_DETECTION (2) here. The loop stops after ten steps or at a
        // state with no correcting row, such as ZERO_FINGER.
        for (int i = 0; i < 10 && FingersOf(_currentState) != fingers; i++)
        {
            if (!Transit(EInputStateTransition.CORRECTING_FINGER_COUNT, position))
            {
                break;
            }
        }

        // Per-state update handlers run before updatingStateMachine, both with the state the frame
        // ended in.
        _states[(int)_currentState].UpdatingState();
        if (updatingStateMachine != null)
        {
            updatingStateMachine(position, _currentState);
        }
    }

    /// <summary>
    /// Applies the current state's row for the word, if any; returns false when there is none so
    /// the correction loop can stop.
    /// </summary>
    private bool Transit(EInputStateTransition word, Vector2 position)
    {
        foreach (InputStateTransition transition in _transitions[(int)_currentState])
        {
            if (transition.Word != word)
            {
                continue;
            }
            EInputState fromState = _currentState;
            // Leaving handlers run before _currentState changes; entering handlers run after the
            // snapshot, the timer reset and the began-position event.
            _states[(int)fromState].LeavingState(word, transition.NextState);
            _currentState = transition.NextState;
            // Each transition restarts movement measuring from the current position, so
            // FINGER_MOVED compares against where the last transition happened.
            _currentLowLevelRecognizer.TakeSnapshot();
            if (transition.ResetCurrentSteadyDuration)
            {
                _currentSteadyDuration = 0f;
            }
            if (transition.ResetBeganPosition && !_beganPositionChangedEventHasAlreadyBeenCalledThisFrame)
            {
                _beganPositionChangedEventHasAlreadyBeenCalledThisFrame = true;
                if (beganPositionChanged != null)
                {
                    beganPositionChanged(position);
                }
            }
            _states[(int)_currentState].EnteringState(word, fromState);
            return true;
        }
        return false;
    }
    #endregion

    #region IEnumerable
    /// <summary>
    /// Yields the states in enum order, so callers can subscribe to each state's events.
    /// </summary>
    public IEnumerator<InputState> GetEnumerator()
    {
        return ((IEnumerable<InputState>)_states).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _states.GetEnumerator();
    }
    #endregion
}
