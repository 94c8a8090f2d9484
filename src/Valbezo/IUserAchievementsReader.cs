/*
 * Tells whether the achievement with that number is unlocked.
 */
namespace Valbezo
{
	public interface IUserAchievementsReader
	{
		bool IsAchievementUnlocked(int achievementId);
	}
}
