/*
 * Submits a score to the numbered leaderboard, reporting success or failure.
 */
using System;

namespace Valbezo
{
	public interface IUserRankingWriter
	{
		void SubmitRanking(uint leaderboardId, long score, Action<EUserGameCenterResult> completionCallback);
	}
}
