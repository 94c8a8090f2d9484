/*
 * Implements the game-center interfaces for iOS through the engine's Social API. Initialize stores
 * the config, whose arrays map the game's achievement and leaderboard numbers to service ids, so
 * it must run before any call that looks them up. SignIn authenticates, then caches the ids of
 * completed achievements. UnlockAchievement adds to that cache on success, and
 * IsAchievementUnlocked reads only the cache.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System;
using System.Collections.Generic;

namespace Valbezo
{
	/// <summary>
	/// UserGameCenter Implementation for the iOS Game Center, through the engine's Social API
	/// </summary>
	public class UserGameCenteriOS : IUserGameCenter
	,IUserSignIn
	,IUserSystemUI
	,IUserAchievementWriter
	,IUserAchievementsReader
	,IUserRankingWriter
	,IUserRankingReader
	{
		/// <summary>
		/// Set by Initialize. Every lookup indexes its arrays directly, so a null config or an
		/// out-of-range number throws.
		/// </summary>
		private IUserGameCenterConfig _config;

		// Ids of the achievements the service has, loaded at sign-in
		private List<string> _unlockedAchievements = new List<string>();

		public void Initialize(IUserGameCenterConfig config, Action<EUserGameCenterResult> completionCallback)
		{
			_config = config;
			// Reports OK at once; nothing is checked with the service here.
			completionCallback(EUserGameCenterResult.UGCR_OK);
		}

		public void SignIn(Action<EUserGameCenterResult> completionCallback)
		{
			Social.localUser.Authenticate(success =>
			{
				if (!success)
				{
					completionCallback(EUserGameCenterResult.UGCR_ServiceUnavailable);
					return;
				}
				Social.LoadAchievements(achievements =>
				{
					// Cleared before refilling, so a repeated sign-in drops stale ids instead of
					// stacking them.
					_unlockedAchievements.Clear();
					foreach (IAchievement achievement in achievements)
					{
						if (achievement.completed)
						{
							_unlockedAchievements.Add(achievement.id);
						}
					}
					completionCallback(EUserGameCenterResult.UGCR_OK);
				});
			});
		}

		// Game Center has no sign-out from the game
		public void SignOut()
		{
		}

		public bool IsSignedIn { get { return Social.localUser.authenticated; } }

		public string PlayerName { get { return Social.localUser.authenticated ? Social.localUser.userName : null; } }

		public void ShowGameCenterUI()
		{
			// Opens the same leaderboard screen as ShowAllLeaderboardsUI.
			Social.ShowLeaderboardUI();
		}

		public void ShowAchievementsUI()
		{
			Social.ShowAchievementsUI();
		}

		public void ShowAllLeaderboardsUI()
		{
			Social.ShowLeaderboardUI();
		}

		public void ShowLeaderboardsUI(uint leaderboardId)
		{
			GameCenterPlatform.ShowLeaderboardUI(_config.LeaderboardIds[leaderboardId], TimeScope.AllTime);
		}

		public void UnlockAchievement(int achievementId, Action<EUserGameCenterResult> completionCallback)
		{
			string id = _config.AchievementIds[achievementId];
			Social.ReportProgress(id, 100.0, success =>
			{
				if (success)
				{
					// The cache changes only on success, so IsAchievementUnlocked reflects the
					// unlock without a reload.
					_unlockedAchievements.Add(id);
				}
				completionCallback(success ? EUserGameCenterResult.UGCR_OK : EUserGameCenterResult.UGCR_ServiceUnavailable);
			});
		}

		public bool IsAchievementUnlocked(int achievementId)
		{
			return _unlockedAchievements.Contains(_config.AchievementIds[achievementId]);
		}

		public void SubmitRanking(uint leaderboardId, long score, Action<EUserGameCenterResult> completionCallback)
		{
			Social.ReportScore(score, _config.LeaderboardIds[leaderboardId], success =>
				completionCallback(success ? EUserGameCenterResult.UGCR_OK : EUserGameCenterResult.UGCR_ServiceUnavailable));
		}

		// The service sends the board from its best score; the rows asked for are taken from it
		public void ReadLeaderboard(uint leaderboardId, uint firstRank, uint count, Action<List<KeyValuePair<string, long>>> completionCallback)
		{
			Social.LoadScores(_config.LeaderboardIds[leaderboardId], scores =>
			{
				List<KeyValuePair<string, long>> rows = new List<KeyValuePair<string, long>>();
				// firstRank is 1-based: firstRank 3 and count 2 over 10 scores read indexes 2 and
				// 3, and a start past the end gives an empty list.
				for (int i = (int)firstRank - 1; i < scores.Length && rows.Count < count; i++)
				{
					// Each row holds the user id as its name.
					rows.Add(new KeyValuePair<string, long>(scores[i].userID, scores[i].value));
				}
				completionCallback(rows);
			});
		}
	}
}
