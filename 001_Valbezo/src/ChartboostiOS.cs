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

	#endregion

	#region Constructor

	/// <summary>
	/// Ads Constructor
	/// </summary>
	public ChartboostiOS()
	{
    }

	#endregion

	#region Ads call
	public void Initialize()
	{
    }

	public void OnBackPressed()
	{
    }

	public void ShowInterstitial(string sLocation, System.Action<bool> completionAction)
	{
    }

	public void CacheInterstitial(string sLocation, System.Action<bool> completionAction)
	{
    }

	static void OnDisplayResult(bool res)
	{
    }

	#endregion
}
