using UnityEngine;
using Valbezo;
using System;

namespace Valbezo
{
	/// <summary>
	/// Implements one config interface per backend: the shared one, iOS, GameCircle and Google
	/// Play.
	/// </summary>
	internal class UserGameCenterBFF : IUserGameCenterConfig, IUserGameCenteriOSConfig, IUserGameCenterGameCircleConfig, IUserGameCenterGooglePlayConfig
	{

		#region private vars
		/// <summary>
		/// iOS keeps its own achievement id table, apart from the table the other backends share.
		/// </summary>
		private readonly string[] _achievementsStringCorrespondanceiOS;
		private readonly string[] _achievementsStringCorrespondance;
		private readonly string[] _leaderboardStringCorrespondance;
		#endregion

		public UserGameCenterBFF() {

		}
		
		#region ProjectSpecificUserGameCenter #3 Singleton

		private static UserGameCenterBFF _instance = null;

		public static UserGameCenterBFF Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UserGameCenterBFF();
				}
				return _instance;
			}
		}

		#endregion
		#region ProjectSpecificUserGameCenter #Init
		
		public void Initialize(System.Action<EUserGameCenterResult> completionCallback) {
			UserGameCenter.onAchievementUnlocked += OnAchievementUnlocked;
			UserGameCenter.Instance.Initialize(this, completionCallback);
		}

		/// <summary>
		/// Sets up the platform driver.
		/// </summary>
		public void Initialize() {
			UserGameCenter.Instance.CreateDriver();
		}

		/// <summary>
		/// Starts the driver with this game's configuration.
		/// </summary>
		public void startInstance() {
			Initialize(result => debug.Log("UserGameCenterBFF:: initialized " + result));
		}

		#endregion

		#region PlayerStreak #5 Record
		
		public void UnlockAchievements(EAchievementsBFF achievementId) {
		}
		

		private void OnAchievementUnlocked(int achievementId) {
		}

		/// <summary>
		/// A won mission may earn achievements: they are synchronized with the service.
		/// </summary>
		public void SetMissionVictory(WaveManager.MissionDescription mission) {
			UnlockAllAchievementsIfEligible();
		}

		public void UnlockAllAchievementsIfEligible() {
			UserGameCenter.Instance.SynchronizeAchievements();
		}
		#endregion
	}
}
