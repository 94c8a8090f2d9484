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
			throw new NotImplementedException();
		}
	}

	public bool IsPositionReseted
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	#endregion

	#region methods

	private void Awake()
	{
		_instance = this;
	}

	public bool HasGestureJustBegan()
	{
		throw new NotImplementedException();
	}

	#endregion
}
