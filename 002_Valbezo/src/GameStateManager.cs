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
		/// Whether this state came after the given one.
		/// </summary>
		public bool HasGoneBefore(GameState state, bool inclusive)
		{
			throw new NotImplementedException();
		}
	}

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
		throw new NotImplementedException();
	}

	public GameState GetCurrentGameState()
	{
		throw new NotImplementedException();
	}

	public void ActivateState(EGameStates eGameState)
	{
		throw new NotImplementedException();
	}

	public void SkipCutscene()
	{
		throw new NotImplementedException();
	}
}
