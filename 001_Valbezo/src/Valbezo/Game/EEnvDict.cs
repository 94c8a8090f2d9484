namespace Valbezo.Game
{
	public enum EEnvDict
	{
	}
}
