using System;
using UnityEngine;
using System.Runtime.InteropServices;

namespace Valbezo
{
	/// <summary>
	/// Offer provider for Flurry on iOS. The private constructor keeps it a singleton.
	/// </summary>
	public class FlurryAdsiOS : IAdsOfferProvider
	{
		#region Variables

		/// <summary>
		/// Static so the static OnCoinsGet handler can reach them. Each slot holds one pending
		/// request.
		/// </summary>
		static System.Action<bool> _curCallbackToCheckCoins = null;
		static System.Action<OfferData> _curCallback = null;

		static FlurryAdsiOS _instance = null;
		#endregion

		public static FlurryAdsiOS Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new FlurryAdsiOS();
				}
				return _instance;
			}
		}

		#region DLL Methods
		#region Flurry Ads
		/// <summary>
		/// "__Internal" entry points exist only in the iOS player build.
		/// </summary>
		[DllImport ("__Internal")]
		public static extern void FlurryAds_Initialize();

		// The native side reports through this
		delegate void IntCallback(int n);

		[DllImport ("__Internal")]
		static extern void FlurryAds_SetCallbacks(IntCallback onCoinsGet);

		[DllImport ("__Internal")]
		public static extern bool FlurryAds_IsOfferAvailable();

		[DllImport ("__Internal")]
		public static extern void FlurryAds_ShowOffer();

		#endregion // Flurry Ads
		#endregion

		#region Constructor

		/// <summary>
		/// Ads Constructor
		/// Private to enforce singleton access
		/// </summary>
		FlurryAdsiOS()
		{
			FlurryAds_SetCallbacks(OnCoinsGet);
			FlurryAds_Initialize();
		}

		#endregion

		#region IAdsOfferProvider implementation

		// The coins come with OnCoinsGet, when the native side reports them
		public void CheckOfferwallCoins(System.Action<OfferData> completionAction)
		{
			_curCallback = completionAction;
		}

		// Get's called to check for new offer    	
		public void OfferInitialize()
		{
		}

		public void CacheOffer(System.Action<bool> completionAction)
		{
			completionAction(FlurryAds_IsOfferAvailable());
		}

		public void ShowOffer(System.Action<bool> completionAction)
		{
			_curCallbackToCheckCoins = completionAction;
			FlurryAds_ShowOffer();
		}
				
		public void ShowOfferwall(System.Action<bool> completionAction)
		{
			ShowOffer(completionAction);
		}
		
		/// <summary>
		/// The native side reports a plain int coin count here.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(IntCallback))]
		static void OnCoinsGet(int nbCoins)
		{
			System.Action<bool> shown = _curCallbackToCheckCoins;
			_curCallbackToCheckCoins = null;
			if (shown != null)
			{
				shown(true);
			}
			if (_curCallback != null)
			{
				System.Action<OfferData> callback = _curCallback;
				_curCallback = null;
				callback(new OfferData(nbCoins, null, _instance, "Flurry"));
			}
		}
		

		#endregion	// Offerwall

	    #region Useless Calls on Flurry Ads
		// Remove added money (car buying for exemple)
		// not supported with Flurry, so we disable it 
		public void SpendCoins(string context, int amount)
		{
        }
	    #endregion
	}
}
