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
		/// Place of the phase in the mission; -1 before the first one.
		/// </summary>
		private readonly int _order;

		public GameState(int order)
		{
			_order = order;
		}

		/// <summary>
		/// Whether this state came after the given one.
		/// </summary>
		public bool HasGoneBefore(GameState state, bool inclusive)
		{
			return _order > state._order || (inclusive && _order == state._order);
		}
	}

	private static readonly GameState[] _states = { new GameState((int)EGameStates.EGS_INGAME_PREPARATION), new GameState((int)EGameStates.EGS_BONUS) };
	private GameState _currentState = new GameState(-1);

	private static GameStateManager _instance = null;

	public static GameStateManager Instance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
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
	}

	/// <summary>
	/// The intro cutscene is skipped: the mission goes straight to its preparation.
	/// </summary>
	public void SkipCutscene()
	{
		if (!_currentState.HasGoneBefore(GetStateFromEnum(EGameStates.EGS_INGAME_PREPARATION), true))
		{
			ActivateState(EGameStates.EGS_INGAME_PREPARATION);
		}
	}
}
