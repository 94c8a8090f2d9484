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
		}

		#endregion

		#region IAdsOfferProvider implementation

		public void CheckOfferwallCoins(System.Action<OfferData> completionAction)
		{
		}

		// Get's called to check for new offer    	
		public void OfferInitialize()
		{
		}

		public void CacheOffer(System.Action<bool> completionAction)
		{
		}

		public void ShowOffer(System.Action<bool> completionAction)
		{
		}
				
		public void ShowOfferwall(System.Action<bool> completionAction)
		{
		}
		
		/// <summary>
		/// The native side reports a plain int coin count here.
		/// </summary>
		static void OnCoinsGet(int n)
		{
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
