namespace Valbezo
{
	public interface PocketChangeDriver
	{
	}
}
