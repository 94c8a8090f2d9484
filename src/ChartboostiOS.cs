using System;
using UnityEngine;
using System.Runtime.InteropServices;
using Valbezo;
using Valbezo.NetworkTask;

/// <summary>
/// iOS ChartboostDriver. Caching is tracked per location, since Chartboost_IsCached takes one.
/// </summary>
public class ChartboostiOS : ChartboostDriver
{
    #region Variables

	/// <summary>
	/// Static so the static OnDisplayResult can reach it. Only one display can be pending at a
	/// time.
	/// </summary>
	static System.Action<bool> _curCallBackForInterstDisplay;
	#endregion
	
	#region iOS call to Native API

	[DllImport ("__Internal")]
	public static extern void Chartboost_Initialize();
	
	[DllImport ("__Internal")]
	public static extern void Chartboost_ShowInterstitial(string sLocation);

	[DllImport ("__Internal")]
	public static extern void Chartboost_CacheInterstitial(string sLocation);

	[DllImport ("__Internal")]
	private static extern bool Chartboost_IsCached(string sLocation);

	// The native side reports through these
	delegate void BoolCallback(bool res);

	[DllImport ("__Internal")]
	private static extern void Chartboost_SetCallbacks(BoolCallback onDisplayResult);

	#endregion

	#region Constructor

	/// <summary>
	/// Ads Constructor
	/// </summary>
	public ChartboostiOS()
	{
		Chartboost_SetCallbacks(OnDisplayResult);
    }

	#endregion

	#region Ads call
	public void Initialize()
	{
		Chartboost_Initialize();
    }

	// The plugin has no call to close a shown ad; the back button leaves it to the native side
	public void OnBackPressed()
	{
    }

	public void ShowInterstitial(string sLocation, System.Action<bool> completionAction)
	{
		if (!Chartboost_IsCached(sLocation))
		{
			completionAction(false);
			return;
		}
		_curCallBackForInterstDisplay = completionAction;
		Chartboost_ShowInterstitial(sLocation);
    }

	// The plugin reports no caching result: asked at once whether it has one
	public void CacheInterstitial(string sLocation, System.Action<bool> completionAction)
	{
		Chartboost_CacheInterstitial(sLocation);
		completionAction(Chartboost_IsCached(sLocation));
    }

	[AOT.MonoPInvokeCallback(typeof(BoolCallback))]
	static void OnDisplayResult(bool res)
	{
		System.Action<bool> callback = _curCallBackForInterstDisplay;
		_curCallBackForInterstDisplay = null;
		if (callback != null)
		{
			callback(res);
		}
    }

	#endregion
}
