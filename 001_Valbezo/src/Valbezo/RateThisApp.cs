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

		public static RateThisApp Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RateThisApp();
				}
				return _instance;
			}
		}
		#endregion // Initialization

		public void LaunchRateThisApp()
		{
		}
	}
}
