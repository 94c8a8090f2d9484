using UnityEngine;
using System;

/// <summary>
/// Singleton over the gesture state machine and the global input state.
/// </summary>
public class InputManager : MonoBehaviour
{
	#region nested types

	public class GlobalInputState
	{
		private InputState _state = InputState.GAMEINPUT;

		public void MoveToState(InputState state)
		{
			_state = state;
		}
	}

	#endregion

	#region variables

	private static InputManager _instance = null;

	[SerializeField]
	private InputStateMachine _stateMachine;

	public readonly GlobalInputState inputState = new GlobalInputState();

	/// <summary>
	/// Raised when a second finger turns the current gesture into another action.
	/// </summary>
	public event Action input2Does1Action;

	private Vector2 _gesturePosition;
	private bool _isPositionReseted = false;
	private int _gestureBeganFrame = -1;

	#endregion

	#region properties

	public static InputManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public InputStateMachine stateMachine
	{
		get
		{
			return _stateMachine;
		}
	}

	public Vector2 GesturePosition
	{
		get
		{
			return _gesturePosition;
		}
	}

	/// <summary>
	/// True from the frame a gesture set its began position until its last finger is up.
	/// </summary>
	public bool IsPositionReseted
	{
		get
		{
			return _isPositionReseted;
		}
	}

	#endregion

	#region methods

	private void Awake()
	{
		_instance = this;
		_stateMachine.beganPositionChanged += OnBeganPositionChanged;
		_stateMachine.updatingStateMachine += OnStateMachineUpdate;
	}

	private void Start()
	{
		InGameCursor.Instance.Init(Camera.main);
	}

	private void OnDestroy()
	{
		_stateMachine.beganPositionChanged -= OnBeganPositionChanged;
		_stateMachine.updatingStateMachine -= OnStateMachineUpdate;
	}

	private void OnBeganPositionChanged(Vector2 position)
	{
		_isPositionReseted = true;
		_gestureBeganFrame = Time.frameCount;
	}

	/// <summary>
	/// Follows the gesture and has the cursor look at what is under it each frame.
	/// </summary>
	private void OnStateMachineUpdate(Vector2 position, InputStateMachine.EInputState state)
	{
		_gesturePosition = position;
		InGameCursor.Instance.ComputeInGameTarget(position);
		if (_isPositionReseted && state == InputStateMachine.EInputState.ZERO_FINGER)
		{
			_isPositionReseted = false;
			InGameCursor.Instance.ResetBeganPosition();
		}
	}

	public bool HasGestureJustBegan()
	{
		return _gestureBeganFrame == Time.frameCount;
	}

	#endregion
}
