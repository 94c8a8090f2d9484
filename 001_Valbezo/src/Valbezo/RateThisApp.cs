namespace Valbezo
{
	public class RateThisApp
	{
		#region Instance variables
		private string _rateUrl;

		// Singleton Access
		static RateThisApp _instance = null;
		#endregion

		#region Initialization
		/// <summary>
		/// Private, so the shared singleton is the only instance.
		/// </summary>
		private RateThisApp()
		{
		}
		#endregion // Initialization

		public void LaunchRateThisApp()
		{
		}
	}
}
