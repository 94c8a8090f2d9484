using System;
using System.Collections.Generic;

namespace Valbezo
{
	public class UserGameCenterFakeRankings
	{
		// Scores for fake leaderboards
		public enum LeaderboardsDebug : int
		{
			/// <summary>
			/// Values run from 0 to 2 with no gaps.
			/// </summary>
			E_LEADERBOARD_TEST1	= 0,
			E_LEADERBOARD_TEST2	= 1,
			E_LEADERBOARD_TEST3 = 2
		}

		// Random number
		private static Random _r = null;

		// Ranking datas
		public List< List<KeyValuePair<string, long> > >	LeaderboardScores;

		// Constructor
		public UserGameCenterFakeRankings(int count)
		{
		}
	}
}
