namespace Valbezo
{
	/// <summary>
	/// The app a Chillingo ad popup promotes.
	/// </summary>
	public class ChillingoSplash
	{
		public int appID;
		public string appName;
		public string appIconUrl;
	}
}
