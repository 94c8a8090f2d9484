/*
 * Implements game-center sign-in, achievements and leaderboards entirely in memory. Initialize
 * builds the fake achievements and rankings from the config, and it must run before any other call
 * uses them. Sign-in is a flag: writes refuse with UGCR_ServiceUnavailable while signed out, but
 * reads still work. Each leaderboard is a list of name-score rows kept sorted highest first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Valbezo
{
	/// <summary>
	/// UserGameCenter Implementation for debug
	/// </summary>
	public class UserGameCenterDebug : IUserGameCenter
	,IUserSignIn
	,IUserAchievementWriter
	,IUserAchievementsReader
	,IUserRankingWriter
	,IUserRankingReader
	{
		// Stored achievements
		private UserGameCenterFakeAchievements	_achievements;
		// Stored rankings
		private UserGameCenterFakeRankings		_rankings;

		// Current leaderboard first displayed rank
		private uint _currentLeaderboardDatasFirstRank;

		// Current leaderboard datas
		private List<KeyValuePair<string, long>	> _currentLeaderboardDatas;

		// Sign In state for debug
		private bool _isSignedIn = false;

		/// <summary>
		/// Initialize the specified config.
		/// </summary>
		/// <param name="config"> Game config data implementing IUserGameCenterConfig.</param>
		public void	Initialize(IUserGameCenterConfig config, System.Action<EUserGameCenterResult> completionCallback)
		{
			_achievements = new UserGameCenterFakeAchievements(config.AchievementIds);
			// One fake leaderboard is created per configured id, each with 50 random rows.
			_rankings = new UserGameCenterFakeRankings(config.LeaderboardIds.Length);
			completionCallback(EUserGameCenterResult.UGCR_OK);
		}

		/// <summary>
		/// Invoke the sign-in check service
		/// </summary>
		public void	SignIn(System.Action<EUserGameCenterResult> completionCallback)
		{
			_isSignedIn = true;
			completionCallback(EUserGameCenterResult.UGCR_OK);
    	}

    	public void	SignOut()
    	{
			_isSignedIn = false;
    	}

		public bool IsSignedIn { get { return _isSignedIn; } }

		/// <summary>
		/// The name is null while signed out.
		/// </summary>
		public string PlayerName { get { return _isSignedIn ? kPlayerName : null; } }

		const string kPlayerName = "DebugPlayer";

		public void UnlockAchievement(int achievementId, Action<EUserGameCenterResult> completionCallback)
		{
			if (!_isSignedIn)
			{
				completionCallback(EUserGameCenterResult.UGCR_ServiceUnavailable);
				return;
			}
			// achievementId indexes the config's AchievementIds array, so it must lie in
			// 0..Length-1.
			_achievements._achievementsAreUnlocked[achievementId] = true;
			completionCallback(EUserGameCenterResult.UGCR_OK);
		}

		public bool IsAchievementUnlocked(int achievementId)
		{
			return _achievements._achievementsAreUnlocked[achievementId];
		}

		// The player's score takes its place among the fake rows
		public void SubmitRanking(uint leaderboardId, long score, Action<EUserGameCenterResult> completionCallback)
		{
			if (!_isSignedIn)
			{
				completionCallback(EUserGameCenterResult.UGCR_ServiceUnavailable);
				return;
			}
			List<KeyValuePair<string, long>> rows = _rankings.LeaderboardScores[(int)leaderboardId];
			// The player's old row is removed first, so the player keeps exactly one row, even if
			// the new score is lower.
			rows.RemoveAll(row => row.Key == kPlayerName);
			// Example: with rows 900, 500, 200 and a score of 500, the first lower row is 200 at
			// index 2, so the player goes after the existing 500. A score of 100 finds no lower
			// row (-1) and is appended last.
			int rank = rows.FindIndex(row => row.Value < score);
			rows.Insert(rank < 0 ? rows.Count : rank, new KeyValuePair<string, long>(kPlayerName, score));
			completionCallback(EUserGameCenterResult.UGCR_OK);
		}

		public void ReadLeaderboard(uint leaderboardId, uint firstRank, uint count, Action<List<KeyValuePair<string, long>>> completionCallback)
		{
			List<KeyValuePair<string, long>> rows = _rankings.LeaderboardScores[(int)leaderboardId];
			// firstRank is 1-based. Example with 50 rows: firstRank 11 and count 20 give indexes
			// 10 to 29; firstRank 45 and count 20 are clipped to 6 rows; a firstRank past the end
			// gives an empty list.
			int first = Math.Min((int)firstRank - 1, rows.Count);
			_currentLeaderboardDatasFirstRank = firstRank;
			_currentLeaderboardDatas = rows.GetRange(first, Math.Min((int)count, rows.Count - first));
			completionCallback(_currentLeaderboardDatas);
		}
	}
}
