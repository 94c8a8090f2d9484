namespace Valbezo
{
	/// <summary>
	/// Holds achievement ids and one unlocked flag per id, all false at start; it reports no
	/// leaderboard ids.
	/// </summary>
	public class UserGameCenterFakeAchievements : IUserGameCenterConfig
	{
		private string[] _achievements;
		public bool[] _achievementsAreUnlocked;

		public UserGameCenterFakeAchievements(string[] achievements)
		{
			_achievements = achievements;
			_achievementsAreUnlocked = new bool[achievements.Length];
		}

		public string[] AchievementIds { get { return _achievements; } }
		public string[] LeaderboardIds { get { return new string[0]; } }
	}
}
