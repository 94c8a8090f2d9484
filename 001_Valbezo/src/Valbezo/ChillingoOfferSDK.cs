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

		public static ChillingoOfferSDK Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ChillingoOfferSDK();
				}
				return _instance;
			}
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

		public void Initialize(string backgroundObjectName, string canvasObjectName, ChillingoInitOptions options, System.Action<bool> completionAction, System.Action<bool> closeAction, ChillingoInfoAD information = null)
		{
			throw new System.NotImplementedException();
		}

		public void ShowBubbles(System.Action<bool> completionAction)
		{
			throw new System.NotImplementedException();
		}
	}
}
