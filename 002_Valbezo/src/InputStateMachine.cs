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

    [SerializeField] private bool _UseTouchInputInEditor;

    private static InputStateMachine _instance;

    private InputState[] _states;
    private InputStateTransition[][] _transitions;
    private EInputState _currentState;
    private ILowLevelInputRecognizer[] _possibleInputsrecognizers;
    private ILowLevelInputRecognizer _currentLowLevelTransitions;
    private float _currentSteadyDuration;
    private bool _beganPositionChangedEventHasAlreadyBeenCalledThisFrame;
    private float _centimetersPerDots;


    public event System.Action<Vector2, EInputState> updatingStateMachine;
    public event System.Action<Vector2> beganPositionChanged;

    public delegate void StateTransitionDelegate(InputState sender, EInputState fromState, EInputStateTransition word, EInputState toState);
    public delegate void StateUpdateDelegate(InputState sender, EInputState inState);

    #region Named state transitions
    public readonly RegistrableEvent<StateTransitionDelegate> leavingTap = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> enteringDraggingOnPlayableScene = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDraggingOnPlayableScene = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> enteringSimpleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingSimpleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingSimpleLongPressLoadingOnContextualWeapon = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressLoadingOneSide = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> enteringDoubleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressLoading = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressOnPlayableSurface = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleLongPressOneSideContinued = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> enteringDoubleDragging = new RegistrableEvent<StateTransitionDelegate>();
    public readonly RegistrableEvent<StateTransitionDelegate> leavingDoubleSlideOnPlayableSurface = new RegistrableEvent<StateTransitionDelegate>();
    #endregion

    #region InputType
    public enum EInputType
    {
        MOUSE, 
        TOUCH,
        PAD
    }

    public static event System.Action<EInputType, EInputType> inputHasChanged;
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
        /// Write-only, so the steady duration can change after construction.
        /// </summary>
        public float SteadyDuration{ set { this._steadyDuration = value; }}
        private float _steadyDuration;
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

        public void LeavingState(EInputStateTransition word, EInputState toState)
        {
            if(leavingState != null)
            {
                leavingState(this, _state, word, toState);
            }
        }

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



    }

    /// <summary>
    /// Common interface over the touch and mouse recognizers. ShouldBeMe receives the editor touch
    /// flag.
    /// </summary>
    private interface ILowLevelInputRecognizer
    {
        bool[] UpdateUpAndDown();
        void TakeSnapshot();
        float MovementSinceLastSnapshot { get; }
        int NumberOfFinger { get; }
        EInputType InputType { get; }
        bool ShouldBeMe(bool touchControlInEditor);
    }

    private partial class TouchLowLevelInputRecognizer : ILowLevelInputRecognizer
    {
        private bool[] _buttonsPressed;
        private bool[] _wasOutOfScreen;

        public bool[] UpdateUpAndDown()
        {
            throw new NotImplementedException();
        }

        public void TakeSnapshot()
        {
            throw new NotImplementedException();
        }

        public float MovementSinceLastSnapshot
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public int NumberOfFinger
        {
            get
            {
                return Input.touchCount;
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
            throw new NotImplementedException();
        }
    }

    private partial class MouseLowLevelInputRecognizer : ILowLevelInputRecognizer
    {
        private int _currentPressedButton;

        public bool[] UpdateUpAndDown()
        {
            throw new NotImplementedException();
        }

        public void TakeSnapshot()
        {
            throw new NotImplementedException();
        }

        public float MovementSinceLastSnapshot
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public int NumberOfFinger
        {
            get
            {
                throw new NotImplementedException();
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
            throw new NotImplementedException();
        }
    }

    #region IEnumerable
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
