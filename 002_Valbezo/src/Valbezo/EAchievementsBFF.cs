namespace Valbezo
{
	public enum EAchievementsBFF
	{
	}
}
