/*
 * Opens the service's own screens: game center, achievements, all leaderboards, or one
 * leaderboard.
 */
namespace Valbezo
{
	public interface IUserSystemUI
	{
		void ShowGameCenterUI();
		void ShowAchievementsUI();
		void ShowAllLeaderboardsUI();
		void ShowLeaderboardsUI(uint leaderboardId);
	}
}
