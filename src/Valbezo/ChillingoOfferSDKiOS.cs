/*
 * Forwards initialize, show and hide of ad bubbles straight to native functions in the iOS player,
 * and keeps no state on the managed side.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using Valbezo.NetworkTask;

namespace Valbezo
{
	public class ChillingoOfferSDKiOS : ChillingoOfferSDKDriver
	{
		#region iOS call to Native API
		[DllImport ("__Internal")]
		public static extern void ChillingoOfferSDK_Initialize();
		
		[DllImport ("__Internal")]
		public static extern void ChillingoOfferSDK_ShowBubbles();
		
		[DllImport ("__Internal")]
		public static extern void ChillingoOfferSDK_HideBubbles();
		#endregion
		
		#region Constructor	
		public ChillingoOfferSDKiOS()
		{
		}
		#endregion
		public void Initialize()
		{
			// Reached through ChillingoOfferSDK.Initialize, which Ads.InitAllAds calls on the
			// device.
			ChillingoOfferSDK_Initialize();
		}
		
		#region Ads call

		public void ShowBubbles()
		{
			ChillingoOfferSDK_ShowBubbles();
		}
		
		public void HideBubbles()
		{
			ChillingoOfferSDK_HideBubbles();
		}
		#endregion
	}
}
