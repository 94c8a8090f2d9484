namespace Valbezo
{
	public interface PocketChangeDriver
	{
		void Initialize();
	}
}
