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
		if (_driver._isBannerDisplayed)
		{
			float bannerHeight = Screen.height * _driver._BannerHeightRatio;
			GUI.Box(new Rect(0, Screen.height - bannerHeight, Screen.width, bannerHeight), "Fake banner");
		}

		if (_driver._bShowFakeBubble)
		{
			GUI.Box(new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.1f), "Fake bubble");
		}
    }
}
