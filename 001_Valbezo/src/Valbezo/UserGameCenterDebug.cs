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

    	/// <summary>
    	/// Debug sign-out. The sign-in state lives in _isSignedIn, which starts false.
    	/// </summary>
    	public void	SignOut()
    	{
			_isSignedIn = false;
    	}
	}
}
