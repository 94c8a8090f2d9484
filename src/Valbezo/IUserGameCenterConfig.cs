namespace Valbezo
{
	/// <summary>
	/// The game's achievement and leaderboard ids, indexed by their numbers.
	/// </summary>
	public interface IUserGameCenterConfig
	{
		string[] AchievementIds { get; }
		string[] LeaderboardIds { get; }
	}
}
