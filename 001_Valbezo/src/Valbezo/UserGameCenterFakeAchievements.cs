namespace Valbezo
{
	public class UserGameCenterFakeAchievements : IUserGameCenterConfig
	{
		private string[] _achievements;
		/// <summary>
		/// Expected to line up index for index with _achievements.
		/// </summary>
		public bool[] _achievementsAreUnlocked;

		public UserGameCenterFakeAchievements(string[] achievements)
		{
		}
	}
}
