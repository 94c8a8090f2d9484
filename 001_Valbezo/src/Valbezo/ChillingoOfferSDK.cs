using Valbezo;

namespace Valbezo
{
	/// <summary>
	/// Bubble provider that forwards to the platform ChillingoOfferSDKDriver held in _driver.
	/// </summary>
	public class ChillingoOfferSDK : IAdsBubbleProvider
	{
		// Singleton Access
		static ChillingoOfferSDK _instance = null;
		
		// Store a reference to our native driver object
		ChillingoOfferSDKDriver _driver;
		
		/// <summary>
		/// ChillingoOfferSDK Constructor
		/// </summary>
		public ChillingoOfferSDK()
		{
		}
		#region IAdsBubbleProvider implementation
		public void Initialize()
		{
		}
		public void ShowBubbles()
		{
		}
		
		public void HideBubbles()
		{
		}
		#endregion
	}
}
