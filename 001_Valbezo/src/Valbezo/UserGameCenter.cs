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

		// The last sign-in succeeded and no sign-out followed.
		private bool _bSignedIn;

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
		/// The debug driver is the only one written so far, so every platform gets it.
		/// </summary>
		public void CreateDriver()
		{
			_driver = new UserGameCenterDebug();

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

			_driver.Initialize(gameConfig, result =>
			{
				_driverInitializationReturnedValue = result;
				completionCallback(result);
			});
		}

		public void SignIn(System.Action<EUserGameCenterResult> completionCallback)
		{
			if (_userSignIn == null || _driverInitializationReturnedValue != EUserGameCenterResult.UGCR_OK)
			{
				completionCallback(_driverInitializationReturnedValue);
				return;
			}

			_userSignIn.SignIn(result =>
			{
				_bSignedIn = result == EUserGameCenterResult.UGCR_OK;
				if (result == EUserGameCenterResult.UGCR_OK)
				{
					SynchronizeAchievements();
				}
				completionCallback(result);
			});
    	}
    	
	    public void SignOut()
		{
			_bSignedIn = false;
			if (_userSignIn != null)
			{
				_userSignIn.SignOut();
			}
    	}

	    #endregion // Initialization

		#region method
		public void ShowGameCenterUI()
		{
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowAllLeaderboardsUI()
		{
		}

		/// <summary>
		/// Leaderboard ids are uint while achievement ids are int, so casts between them need range
		/// checks.
		/// </summary>
		public void ShowLeaderboardsUI(uint leaderboardId)
		{
		}

		public void UnlockAchievements(int achievementId)
		{
		}

		/// <summary>
		/// Static event: handlers stay referenced until they are removed.
		/// </summary>
		static public event Action<int> onAchievementUnlocked;

		internal void SynchronizeAchievements()
		{
		}

	    public void SubmitRanking(uint leaderboardId, long score, System.Action<EUserGameCenterResult> completionCallback)
    	{
    	}
    	#endregion

		#region Debug console commands
		public void Initialize()
		{
			throw new NotImplementedException();
		}

		public bool IsSignedIn()
		{
			return _bSignedIn;
		}

		public string GetPlayerName()
		{
			throw new NotImplementedException();
		}

		public void ShowAchievementsUI(Action<EUserGameCenterResult> completionCallback)
		{
			throw new NotImplementedException();
		}

		public void ShowAllLeaderboardsUI(Action<EUserGameCenterResult> completionCallback)
		{
			throw new NotImplementedException();
		}

		public void ShowLeaderboardsUI()
		{
			throw new NotImplementedException();
		}

		public void UnlockAchievements()
		{
			throw new NotImplementedException();
		}

		public void ReadLeaderboard()
		{
			throw new NotImplementedException();
		}

		public bool IsAchievementUnlocked()
		{
			throw new NotImplementedException();
		}

		public void SubmitRanking()
		{
			throw new NotImplementedException();
		}

		public void WhisperSynchronizeProgress()
		{
			throw new NotImplementedException();
		}

		public void WhisperRestoreProgress()
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
