using System;
using System.Collections.Generic;

namespace Valbezo
{
	public interface IUserRankingReader
	{
		// count rows (name, score) from firstRank (1 is the best)
		void ReadLeaderboard(uint leaderboardId, uint firstRank, uint count, Action<List<KeyValuePair<string, long>>> completionCallback);
	}
}
