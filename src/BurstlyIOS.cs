/*
 * Wraps a native ad library, linked into the iOS player as "__Internal", as one provider of
 * interstitials, banners and offer walls. Instance builds the object through the private
 * constructor. That constructor first hands four static callbacks to the native side and then
 * initializes it, so results can come back into C#. Each asynchronous request stores the caller's
 * completion in a static field and calls native code. The matching callback reads the field,
 * clears it and invokes it, so a second request made before the answer replaces the first.
 */
using System;
using System.Runtime.InteropServices;
using Valbezo;

public class BurstlyIOS : IAdsInterstialProvider, IAdsBannerProvider, IAdsOfferProvider
{
    #region Variables
	
	/// <summary>
	/// Completion for the pending cache request, taken by OnCacheResult.
	/// </summary>
	static System.Action<bool> _curCallbackForInterstCache;
	/// <summary>
	/// Completion for the interstitial being shown, taken by OnDisplayResult.
	/// </summary>
	static System.Action<bool> _curCallBackForInterstDisplay;
	
	/// <summary>
	/// Completion for the open offer wall, told true by OnOfferWallClosed.
	/// </summary>
	static System.Action<bool> _curCallbackToCheckCoins = null;
	/// <summary>
	/// Completion for the pending balance request, taken by OnBalanceObtained.
	/// </summary>
	static System.Action<OfferData> _curCallbackForBalance = null;
	
	/// <summary>
	/// OnBalanceObtained also reads this, to name the provider of the returned offer.
	/// </summary>
	static BurstlyIOS _instance = null;
	#endregion

	public static BurstlyIOS Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BurstlyIOS();
			}
			return _instance;
		}
	}
	
	#region DLL Methods
	#region Burstly Banner
	
	[DllImport ("__Internal")]
	public static extern void BurstlySDK_Initialize();
	
	[DllImport ("__Internal")]
	public static extern void BurstlySDK_ShowBanner();
	
	[DllImport ("__Internal")]
	public static extern void BurstlySDK_HideBanner();
	
	[DllImport ("__Internal")]
	public static extern float BurstlySDK_GetBannerAdsHeightInRatio();
	#endregion

    #region Burstly Offerwall
	
	[DllImport ("__Internal")]
	public static extern bool BurstlySDK_IsOfferAvailable();
	
	[DllImport ("__Internal")]
	public static extern void BurstlySDK_ShowOffer();
	
	[DllImport ("__Internal")]
	public static extern void BurstlySDK_SpendCoins(string context, int amount);

	[DllImport ("__Internal")]
	public static extern void BurstlySDK_AskForBalance();
	#endregion

    #region Burstly Interstitial

	[DllImport ("__Internal")]
	public static extern void BurstlySDK_CacheInterstitial();
	
	[DllImport ("__Internal")]
	public static extern bool BurstlySDK_IsInterstitialCached();
	
	[DllImport ("__Internal")]
	public static extern void BurstlySDK_ShowInterstitial();

	// The native side reports through these
	delegate void IntCallback(int n);
	delegate void VoidCallback();
	delegate void BoolCallback(bool res);

	[DllImport ("__Internal")]
	static extern void BurstlySDK_SetCallbacks(IntCallback onBalanceObtained, VoidCallback onOfferWallClosed, BoolCallback onCacheResult, BoolCallback onDisplayResult);

    #endregion
	#endregion
	
	#region Constructor
	
	/// <summary>
	/// Ads Constructor
	/// Private to enforce singleton access
	/// </summary>
	BurstlyIOS()
	{
		// The callbacks are registered before the SDK is initialized, so they are in place from
		// the first native call on.
		BurstlySDK_SetCallbacks(OnBalanceObtained, OnOfferWallClosed, OnCacheResult, OnDisplayResult);
		BurstlySDK_Initialize();
    }
	
	#endregion

	#region IAdsBannerProvider implementation
	#region IAdsProvider implementation
	/// <summary>
	/// sLocation is not passed on, because the native banner call takes no placement.
	/// </summary>
	public void ShowBanner(string sLocation)
	{
		BurstlySDK_ShowBanner();
    }

	public void HideBanner()
	{
		BurstlySDK_HideBanner();
    }

	#endregion // End Region: Banner methods

	#endregion // driver methods

	#region IAdsOfferProvider implementation

	public void CheckOfferwallCoins(System.Action<OfferData> completionAction)
	{
		// The balance arrives later through OnBalanceObtained, and only the latest
		// completionAction is kept.
		_curCallbackForBalance = completionAction;
		BurstlySDK_AskForBalance();
    }

	[AOT.MonoPInvokeCallback(typeof(IntCallback))]
	static void OnBalanceObtained(int nbCoins)
	{
		System.Action<OfferData> callback = _curCallbackForBalance;
		_curCallbackForBalance = null;
		// The offer names this instance and kOfferContext, so Ads.SpendRewardCoins routes a spend
		// back to SpendCoins here.
		callback(new OfferData(nbCoins, null, _instance, kOfferContext));
    }

	const string kOfferContext = "Burstly";

	// The plugin prepares its offers by itself
	public void OfferInitialize()
	{
    }

	public void CacheOffer(System.Action<bool> completionAction)
	{
		// This answers at once with the native availability and starts no caching.
		completionAction(BurstlySDK_IsOfferAvailable());
    }

	public void ShowOffer(System.Action<bool> completionAction)
	{
		// The wall's closing is reported as true, whatever the player did in it.
		_curCallbackToCheckCoins = completionAction;
		BurstlySDK_ShowOffer();
    }

	public void ShowOfferwall(System.Action<bool> completionAction)
	{
		// Video and wall requests both open the same native offer wall.
		ShowOffer(completionAction);
    }
	
	// Must be called to return the amount of money used to upgrade something
	public void SpendCoins(string context, int amount)
	{
		BurstlySDK_SpendCoins(context, amount);
    }
	
	[AOT.MonoPInvokeCallback(typeof(VoidCallback))]
	static void OnOfferWallClosed()
	{
		System.Action<bool> callback = _curCallbackToCheckCoins;
		_curCallbackToCheckCoins = null;
		callback(true);
    }

	#endregion // IAdsProvider implementation

	#region Interstitial
	#region IAdsProvider implementation
	public void CacheInterstitial(string sLocation, System.Action<bool> completionAction)
	{
		_curCallbackForInterstCache = completionAction;
		// sLocation is ignored, because there is one native interstitial cache.
		BurstlySDK_CacheInterstitial();
    }

	public void ShowInterstitial(string sLocation, System.Action<bool> completionAction)
	{
		// The caller fails at once when nothing is cached, so no completion is stored for a
		// display that was never requested.
		if (!BurstlySDK_IsInterstitialCached())
		{
			completionAction(false);
			return;
		}
		_curCallBackForInterstDisplay = completionAction;
		BurstlySDK_ShowInterstitial();
    }
	
	[AOT.MonoPInvokeCallback(typeof(BoolCallback))]
	static void OnCacheResult(bool res)
	{
		// The field is cleared before the call, so a completion that starts a new cache request
		// keeps its own callback.
		System.Action<bool> callback = _curCallbackForInterstCache;
		_curCallbackForInterstCache = null;
		callback(res);
    }
	
	[AOT.MonoPInvokeCallback(typeof(BoolCallback))]
	static void OnDisplayResult(bool res)
	{
		System.Action<bool> callback = _curCallBackForInterstDisplay;
		_curCallBackForInterstDisplay = null;
		callback(res);
    }
    #endregion // id IAdsProvider implementation
	#endregion // Interstitial
}
