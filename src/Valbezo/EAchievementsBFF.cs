namespace Valbezo
{
	/// <summary>
	/// One achievement per mission won, in the order of WaveManager.EMission.
	/// </summary>
	public enum EAchievementsBFF
	{
		E_ACHIEVEMENT_MISSION_EASY,
		E_ACHIEVEMENT_MISSION_HARD,
		E_ACHIEVEMENT_MISSION_TUTO
	}
}
