/*
 * A singleton that reads the store-page address from the build config once, at first use. Each
 * LaunchRateThisApp opens that address through Application.OpenURL.
 */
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
		private RateThisApp()
		{
			// The address is read once, so a later change to the variable is not seen.
			_rateUrl = BuildConfigVariables.Instance[kRateUrlVariable];
		}

		// The build-config variable holding the store page of the game
		public const string kRateUrlVariable = "RateUrl";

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
			UnityEngine.Application.OpenURL(_rateUrl);
		}
	}
}
