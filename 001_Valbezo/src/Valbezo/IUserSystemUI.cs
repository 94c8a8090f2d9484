namespace Valbezo
{
	public interface IUserSystemUI
	{
	}
}
