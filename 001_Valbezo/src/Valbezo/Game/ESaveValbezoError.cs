namespace Valbezo.Game
{
	public enum ESaveValbezoError
	{
	}
}
