/*
 * Unlocks an achievement by its number and reports the result asynchronously.
 */
using System;

namespace Valbezo
{
	public interface IUserAchievementWriter
	{
		void UnlockAchievement(int achievementId, Action<EUserGameCenterResult> completionCallback);
	}
}
