/*
 * A singleton that forwards bubble-ad calls to a native driver, which is created only on the
 * iPhone player. Elsewhere the driver is null and every call does nothing. The overloads that take
 * completions report whether a driver exists, not whether the native call succeeded.
 */
namespace Valbezo
{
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
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				_driver = new ChillingoOfferSDKiOS();
			}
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
			if (_driver != null)
			{
				_driver.Initialize();
			}
		}
		public void ShowBubbles()
		{
			if (_driver != null)
			{
				_driver.ShowBubbles();
			}
		}
		
		public void HideBubbles()
		{
			if (_driver != null)
			{
				_driver.HideBubbles();
			}
		}
		#endregion

		// The callbacks are told whether a driver took the call
		public void Initialize(string backgroundObjectName, string canvasObjectName, ChillingoInitOptions options, System.Action<bool> completionAction, System.Action<bool> closeAction, ChillingoInfoAD information = null)
		{
			Initialize();
			if (completionAction != null)
			{
				// The completion gets true on the device and false elsewhere; the object names,
				// options, close action and info are not used.
				completionAction(_driver != null);
			}
		}

		public void ShowBubbles(System.Action<bool> completionAction)
		{
			ShowBubbles();
			completionAction(_driver != null);
		}
	}
}
