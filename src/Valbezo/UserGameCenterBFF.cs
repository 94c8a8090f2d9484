/*
 * Game-specific settings for UserGameCenter: the achievement ids, with a separate set on iOS, and
 * the leaderboard ids. Initialize passes this object as the configuration and logs every unlocked
 * achievement to Analytics. A won mission unlocks the achievement of its mission type, then
 * achievements are synchronized with the service. Instance creates the single object the first
 * time it is read.
 */
using UnityEngine;
using System;

namespace Valbezo
{
	internal class UserGameCenterBFF : IUserGameCenterConfig, IUserGameCenteriOSConfig, IUserGameCenterGameCircleConfig, IUserGameCenterGooglePlayConfig
	{

		#region private vars
		private readonly string[] _achievementsStringCorrespondanceiOS;
		private readonly string[] _achievementsStringCorrespondance;
		private readonly string[] _leaderboardStringCorrespondance;
		#endregion

		public UserGameCenterBFF() {
			// Both achievement arrays list the same three achievements in the same order; only the
			// ids differ.
			_achievementsStringCorrespondanceiOS = new string[] { "ios.mission.easy", "ios.mission.hard", "ios.mission.tuto" };
			_achievementsStringCorrespondance = new string[] { "mission_easy", "mission_hard", "mission_tuto" };
			_leaderboardStringCorrespondance = new string[] { "campaign", "elite", "survival" };
		}

		public string[] AchievementIds { get { return Application.platform == RuntimePlatform.IPhonePlayer ? _achievementsStringCorrespondanceiOS : _achievementsStringCorrespondance; } }
		public string[] LeaderboardIds { get { return _leaderboardStringCorrespondance; } }
		
		#region ProjectSpecificUserGameCenter #3 Singleton

		private static UserGameCenterBFF _instance = null;

		/// <summary>
		/// Built the first time it is read and kept from then on.
		/// </summary>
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
			// Removing before adding keeps a single handler when Initialize runs more than once.
			UserGameCenter.onAchievementUnlocked -= OnAchievementUnlocked;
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
			// The callback only logs the result.
			Initialize(result => debug.Log("UserGameCenterBFF:: initialized " + result));
		}

		#endregion

		#region PlayerStreak #5 Record
		
		public void UnlockAchievements(EAchievementsBFF achievementId) {
			UserGameCenter.Instance.UnlockAchievements((int)achievementId);
		}
		

		private void OnAchievementUnlocked(int achievementId) {
			System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
			// An id outside the enum is logged as its number, because enum ToString falls back to
			// the value.
			parameters["achievement"] = ((EAchievementsBFF)achievementId).ToString();
			Analytics.Instance.LogEvent("AchievementUnlocked", parameters);
		}

		/// <summary>
		/// A won mission may earn achievements: they are synchronized with the service.
		/// </summary>
		public void SetMissionVictory(WaveManager.MissionDescription mission) {
			// Relies on the mission types and EAchievementsBFF sharing numeric values.
			UnlockAchievements((EAchievementsBFF)(int)mission.missionType);
			UnlockAllAchievementsIfEligible();
		}

		public void UnlockAllAchievementsIfEligible() {
			UserGameCenter.Instance.SynchronizeAchievements();
		}
		#endregion
	}
}
