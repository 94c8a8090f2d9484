namespace Valbezo
{
	public interface IUserRankingWriter
	{
	}
}
