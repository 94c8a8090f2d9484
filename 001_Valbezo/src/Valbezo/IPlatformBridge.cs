namespace Valbezo
{
	public interface IPlatformBridge
	{
	}
}
