namespace Valbezo
{
	public interface IUserRankingReader
	{
	}
}
