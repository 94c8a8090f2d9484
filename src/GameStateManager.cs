using System;
using UnityEngine;

/// <summary>
/// Phases of a mission (preparation, bonus ...) and the history of the ones already gone through.
/// </summary>
public class GameStateManager : MonoBehaviour
{
	public enum EGameStates
	{
		EGS_INGAME_PREPARATION,
		EGS_BONUS
	}

	public class GameState
	{
		/// <summary>
		/// Place of the state's activation in the mission's history; -1 before it is activated.
		/// </summary>
		public int order = -1;

		/// <summary>
		/// Whether this state came after the given one.
		/// </summary>
		public bool HasGoneBefore(GameState state, bool inclusive)
		{
			return state.order >= 0 && (state.order < order || inclusive && state == this);
		}
	}

	private static GameStateManager _instance = null;

	/// <summary>
	/// One state per phase; the current one is a state never activated until a phase is.
	/// </summary>
	private static GameState[] _states;
	private GameState _currentState = new GameState();
	private int _activations;

	public static GameStateManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// A new mission starts a new history.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		_states = new GameState[Enum.GetValues(typeof(EGameStates)).Length];
		for (int i = 0; i < _states.Length; i++)
		{
			_states[i] = new GameState();
		}
	}

	public static GameState GetStateFromEnum(EGameStates eGameState)
	{
		return _states[(int)eGameState];
	}

	public GameState GetCurrentGameState()
	{
		return _currentState;
	}

	public void ActivateState(EGameStates eGameState)
	{
		_currentState = GetStateFromEnum(eGameState);
		_currentState.order = _activations++;
	}

	/// <summary>
	/// Cuts short the camera's cutscene.
	/// </summary>
	public void SkipCutscene()
	{
		InGameScene.Instance.CameraControllerInstance.StopCutscene();
	}
}
