namespace Valbezo
{
	/// <summary>
	/// Settings for the Chillingo ad popup: the prefab to build it from and the app it shows.
	/// </summary>
	public class ChillingoInitOptions
	{
		public string prefabPath;
		public ChillingoSplash splashInfo;
	}
}
