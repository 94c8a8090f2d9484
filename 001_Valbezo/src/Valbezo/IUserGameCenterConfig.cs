namespace Valbezo
{
	public interface IUserGameCenterConfig
	{
	}
}
