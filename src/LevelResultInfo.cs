using System;

/// <summary>
/// What a finished level reports to the ads, so an interstitial can be picked after a mission.
/// </summary>
public struct LevelResultInfo
{
	public bool victory;
	public int levelIndex;
	public int stars;
	public int kills;
	public int deaths;
	public int score;
	public int coins;
	public bool firstTime;
	public int bonus;
	public int attempts;

	public static LevelResultInfo GetEndMissionStruct(bool victory, int levelIndex, int stars, int kills, int deaths, int score, int coins, bool firstTime, int bonus, int attempts)
	{
		LevelResultInfo info;
		info.victory = victory;
		info.levelIndex = levelIndex;
		info.stars = stars;
		info.kills = kills;
		info.deaths = deaths;
		info.score = score;
		info.coins = coins;
		info.firstTime = firstTime;
		info.bonus = bonus;
		info.attempts = attempts;
		return info;
	}
}
