using System;
using UnityEngine;
using Valbezo;

/// <summary>
/// Holds callbacks from FakeAds so they run later from this component, not inside the show call.
/// </summary>
public class FakeAdsManager : MonoBehaviour 
{
	public FakeAds _driver = null;

	public System.Action<bool> _curCallBack = null;
	public System.Action<bool> _onShowInterstitial = null;
			
	void OnGUI()
	{
    }
}
