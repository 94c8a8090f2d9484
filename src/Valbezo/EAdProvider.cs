namespace Valbezo
{
	/// <summary>
	/// The ad networks that can be asked for one kind of ad by name. None stands for no network.
	/// </summary>
	public enum EAdProvider
	{
		None,
		Chillingo,
		PocketChange
	}
}
