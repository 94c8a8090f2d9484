using System;

/// <summary>
/// What a finished level reports to the ads, so an interstitial can be picked after a mission.
/// </summary>
public struct LevelResultInfo
{
	public static LevelResultInfo GetEndMissionStruct(bool victory, int levelIndex, int stars, int kills, int deaths, int score, int coins, bool firstTime, int bonus, int attempts)
	{
		throw new NotImplementedException();
	}
}
