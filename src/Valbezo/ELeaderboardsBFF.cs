namespace Valbezo
{
	/// <summary>
	/// One board per game mode, as the leaderboard screens open them.
	/// </summary>
	public enum ELeaderboardsBFF
	{
		Campaign,
		Elite,
		Survival
	}
}
