namespace Valbezo
{
	public interface IUserAchievementsReader
	{
	}
}
