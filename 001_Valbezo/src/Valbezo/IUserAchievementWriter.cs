namespace Valbezo
{
	public interface IUserAchievementWriter
	{
	}
}
