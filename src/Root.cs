/*
 * Holds the game and in-game states, the player's ship and a screen height holder, reached through
 * a static Instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// Game and in-game states, the player's ship and the cached screen.
/// </summary>
public class Root : MonoBehaviour
{
	public enum EGameState
	{
		E_GAME_STATE_IN_GAME
	}

	public enum EInGameState
	{
		E_IN_GAME_STATE_NONE
	}

	public class ScreenManager
	{
		public float height;
	}

	/// <summary>
	/// Null until a Root has run Awake; when several wake, the last one is kept.
	/// </summary>
	private static Root _instance = null;

	private EGameState _gameState;
	private EInGameState _inGameState;

	public GameObject spaceShip;

	public ScreenManager cachedScreenManager = new ScreenManager();

	public static Root Instance
	{
		get
		{
			return _instance;
		}
	}

	public EGameState GameState
	{
		get
		{
			return _gameState;
		}
	}

	public EInGameState inGameState
	{
		get
		{
			return _inGameState;
		}
	}

	private void Awake()
	{
		_instance = this;
	}
}
