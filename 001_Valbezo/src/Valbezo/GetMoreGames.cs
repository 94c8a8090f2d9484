namespace Valbezo
{
	/// <summary>
	/// Holds only the static singleton field and no instance members.
	/// </summary>
	public class GetMoreGames
	{
		// Singleton Access
		static GetMoreGames _instance = null;
	}
}
