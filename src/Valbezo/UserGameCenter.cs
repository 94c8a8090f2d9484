/*
 * Fronts a platform game-center driver and splits its optional capabilities into interface slots.
 * A slot stays null when the driver does not implement that capability, and each call checks its
 * slot, then either does nothing or reports UGCR_ServiceUnavailable. Initialize creates the driver
 * if needed, keeps the config and records the driver's init result. SignIn is refused until that
 * result is UGCR_OK. Achievements are first recorded in PlayerPrefs and are sent to the service
 * only while signed in, and a successful sign-in replays those recorded locally. The console
 * commands at the end use the fixed id 0.
 */
using System;

namespace Valbezo
{
	public class UserGameCenter
	{
		#region Variables

		// Access to the several UserGameCenter interfaces
		private IUserGameCenter			_driver				= null;

		/// <summary>
		/// Separate interface slots let one driver object, such as UserGameCenterDebug, fill
		/// several roles.
		/// </summary>
		private IUserAchievementsReader	_achievementReader	= null;
		private IUserAchievementWriter	_achievementWriter	= null;

		private IUserRankingReader		_rankingReader		= null;
		private IUserRankingWriter		_rankingWriter		= null;

		private IUserSystemUI			_systemUI			= null;
		private IUserSignIn				_userSignIn			= null;

		private IUserGameCenterConfig	_gameConfig			= null;

		/// <summary>
		/// Treated as unavailable until driver initialization reports another result.
		/// </summary>
		private EUserGameCenterResult	_driverInitializationReturnedValue = EUserGameCenterResult.UGCR_ServiceUnavailable;

		/// <summary>
		/// Singleton Access
		/// </summary>
		private static UserGameCenter _instance = null;
		#endregion

		public static UserGameCenter Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UserGameCenter();
				}
				return _instance;
			}
		}

		#region Initialization
		/// <summary>
		/// Game Center on the iOS player; the debug driver elsewhere.
		/// </summary>
		public void CreateDriver()
		{
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				_driver = new UserGameCenteriOS();
			}
			else
			{
				_driver = new UserGameCenterDebug();
			}

			// Each `as` cast gives null for an interface the driver does not implement, and the
			// null checks in the other methods depend on that.
			_achievementReader = _driver as IUserAchievementsReader;
			_achievementWriter = _driver as IUserAchievementWriter;
			_rankingReader = _driver as IUserRankingReader;
			_rankingWriter = _driver as IUserRankingWriter;
			_systemUI = _driver as IUserSystemUI;
			_userSignIn = _driver as IUserSignIn;
		}

		public void Initialize(IUserGameCenterConfig gameConfig, System.Action<EUserGameCenterResult> completionCallback)
		{
			_gameConfig = gameConfig;
			if (_driver == null)
			{
				CreateDriver();
			}

			// The result is stored before the caller is told, so a SignIn started from inside
			// completionCallback already sees it.
			_driver.Initialize(gameConfig, result =>
			{
				_driverInitializationReturnedValue = result;
				completionCallback(result);
			});
		}

		public void SignIn(System.Action<EUserGameCenterResult> completionCallback)
		{
			// Until the driver's init has reported UGCR_OK, the stored init result is passed back
			// unchanged. Before Initialize completes, that result is still
			// UGCR_ServiceUnavailable.
			if (_userSignIn == null || _driverInitializationReturnedValue != EUserGameCenterResult.UGCR_OK)
			{
				completionCallback(_driverInitializationReturnedValue);
				return;
			}

			_userSignIn.SignIn(result =>
			{
				if (result == EUserGameCenterResult.UGCR_OK)
				{
					// Synchronization starts before the caller is told about the sign-in.
					SynchronizeAchievements();
				}
				completionCallback(result);
			});
    	}
    	
	    public void SignOut()
		{
			if (_userSignIn != null)
			{
				_userSignIn.SignOut();
			}
    	}

	    #endregion // Initialization

		#region method
		public void ShowGameCenterUI()
		{
			if (_systemUI != null)
			{
				_systemUI.ShowGameCenterUI();
			}
		}

		public void ShowAchievementsUI()
		{
			if (_systemUI != null)
			{
				_systemUI.ShowAchievementsUI();
			}
		}

		public void ShowAllLeaderboardsUI()
		{
			if (_systemUI != null)
			{
				_systemUI.ShowAllLeaderboardsUI();
			}
		}

		/// <summary>
		/// Leaderboard ids are uint while achievement ids are int, so casts between them need range
		/// checks.
		/// </summary>
		public void ShowLeaderboardsUI(uint leaderboardId)
		{
			if (_systemUI != null)
			{
				_systemUI.ShowLeaderboardsUI(leaderboardId);
			}
		}

		/// <summary>
		/// Kept on this device first, so an achievement won while signed out reaches the service
		/// at the next sign-in.
		/// </summary>
		public void UnlockAchievements(int achievementId)
		{
			// The flag is written and saved before any service call, so it remains even when the
			// unlock is refused. The key is the prefix plus the id, so id 3 gives
			// "UserGameCenterAchievement3".
			UnityEngine.PlayerPrefs.SetInt(kAchievementKey + achievementId, 1);
			UnityEngine.PlayerPrefs.Save();
			if (_achievementWriter == null || !IsSignedIn())
			{
				return;
			}
			_achievementWriter.UnlockAchievement(achievementId, result =>
			{
				// The event fires only when the writer answers UGCR_OK.
				if (result == EUserGameCenterResult.UGCR_OK && onAchievementUnlocked != null)
				{
					onAchievementUnlocked(achievementId);
				}
			});
		}

		const string kAchievementKey = "UserGameCenterAchievement";

		/// <summary>
		/// Static event: handlers stay referenced until they are removed.
		/// </summary>
		static public event Action<int> onAchievementUnlocked;

		// Sends the achievements won on this device that the service does not have yet
		internal void SynchronizeAchievements()
		{
			if (_achievementReader == null || _gameConfig == null)
			{
				return;
			}
			// Ids are treated as indices into AchievementIds; with three ids, 0, 1 and 2 are
			// checked.
			for (int id = 0; id < _gameConfig.AchievementIds.Length; id++)
			{
				if (UnityEngine.PlayerPrefs.GetInt(kAchievementKey + id, 0) == 1 && !_achievementReader.IsAchievementUnlocked(id))
				{
					// This call rewrites the same PlayerPrefs flag and sends the achievement only
					// while signed in, so a sync done while signed out sends nothing.
					UnlockAchievements(id);
				}
			}
		}

	    public void SubmitRanking(uint leaderboardId, long score, System.Action<EUserGameCenterResult> completionCallback)
    	{
			if (_rankingWriter == null)
			{
				// This method always answers its caller, while ReadLeaderboard never calls back
				// when there is no reader.
				completionCallback(EUserGameCenterResult.UGCR_ServiceUnavailable);
				return;
			}
			_rankingWriter.SubmitRanking(leaderboardId, score, completionCallback);
    	}

		public void ReadLeaderboard(uint leaderboardId, uint firstRank, uint count, Action<System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, long>>> completionCallback)
		{
			if (_rankingReader != null)
			{
				_rankingReader.ReadLeaderboard(leaderboardId, firstRank, count, completionCallback);
			}
		}
    	#endregion

		#region Debug console commands
		/// <summary>
		/// Serves as leaderboard id 0, and cast to int, as achievement id 0.
		/// </summary>
		const uint kDebugId = 0;

		public void Initialize()
		{
			UserGameCenterBFF.Instance.startInstance();
		}

		public bool IsSignedIn()
		{
			return _userSignIn != null && _userSignIn.IsSignedIn;
		}

		public string GetPlayerName()
		{
			return _userSignIn != null ? _userSignIn.PlayerName : null;
		}

		public void ShowAchievementsUI(Action<EUserGameCenterResult> completionCallback)
		{
			ShowAchievementsUI();
			// The result tells only whether a system UI slot exists, not whether the UI opened.
			completionCallback(SystemUIResult);
		}

		public void ShowAllLeaderboardsUI(Action<EUserGameCenterResult> completionCallback)
		{
			ShowAllLeaderboardsUI();
			completionCallback(SystemUIResult);
		}

		EUserGameCenterResult SystemUIResult
		{
			get { return _systemUI != null ? EUserGameCenterResult.UGCR_OK : EUserGameCenterResult.UGCR_ServiceUnavailable; }
		}

		public void ShowLeaderboardsUI()
		{
			ShowLeaderboardsUI(kDebugId);
		}

		public void UnlockAchievements()
		{
			UnlockAchievements((int)kDebugId);
		}

		public void ReadLeaderboard()
		{
			if (_rankingReader != null)
			{
				// Reads ranks 1 to 20 of leaderboard 0 and logs only the row count.
				_rankingReader.ReadLeaderboard(kDebugId, 1, 20, rows => UnityEngine.Debug.Log("ReadLeaderboard: " + rows.Count + " rows"));
			}
		}

		public bool IsAchievementUnlocked()
		{
			return _achievementReader != null && _achievementReader.IsAchievementUnlocked((int)kDebugId);
		}

		public void SubmitRanking()
		{
			// Submits a fixed score of 1000 to leaderboard 0.
			SubmitRanking(kDebugId, 1000, result => UnityEngine.Debug.Log("SubmitRanking: " + result));
		}

		public void WhisperSynchronizeProgress()
		{
			SynchronizeAchievements();
		}

		// Keeps on this device the achievements the service has
		public void WhisperRestoreProgress()
		{
			if (_achievementReader == null || _gameConfig == null)
			{
				return;
			}
			for (int id = 0; id < _gameConfig.AchievementIds.Length; id++)
			{
				if (_achievementReader.IsAchievementUnlocked(id))
				{
					// Only sets flags for achievements the service reports as unlocked, and never
					// clears one.
					UnityEngine.PlayerPrefs.SetInt(kAchievementKey + id, 1);
				}
			}
		}
		#endregion
	}
}
