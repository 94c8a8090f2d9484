namespace Valbezo
{
	/// <summary>
	/// Contact details shown with a Chillingo ad.
	/// </summary>
	public class ChillingoInfoAD
	{
		public string strEmail;
	}
}
