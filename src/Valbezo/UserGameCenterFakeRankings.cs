/*
 * Builds the requested number of fake leaderboards, each with kFakeRows rows named Player0 to
 * Player49 and given random scores, then sorts each one highest first.
 */
using System;
using System.Collections.Generic;

namespace Valbezo
{
	public class UserGameCenterFakeRankings
	{
		// Scores for fake leaderboards
		public enum LeaderboardsDebug : int
		{
			E_LEADERBOARD_TEST1	= 0,
			E_LEADERBOARD_TEST2	= 1,
			E_LEADERBOARD_TEST3 = 2
		}

		// Random number
		private static Random _random = null;

		// Ranking datas
		public List< List<KeyValuePair<string, long> > >	LeaderboardScores;

		// Constructor
		public UserGameCenterFakeRankings(int count)
		{
			if (_random == null)
			{
				// A single Random is shared by all instances, so rankings built in quick
				// succession do not repeat a clock-based seed.
				_random = new Random();
			}
			LeaderboardScores = new List<List<KeyValuePair<string, long>>>();
			for (int i = 0; i < count; i++)
			{
				List<KeyValuePair<string, long>> rows = new List<KeyValuePair<string, long>>();
				for (int row = 0; row < kFakeRows; row++)
				{
					// Scores range from 0 to 99999.
					rows.Add(new KeyValuePair<string, long>("Player" + row, _random.Next(0, 100000)));
				}
				// The sort compares b with a, which gives descending order by score.
				rows.Sort((a, b) => b.Value.CompareTo(a.Value));
				LeaderboardScores.Add(rows);
			}
		}

		// Rows of each fake leaderboard
		const int kFakeRows = 50;
	}
}
