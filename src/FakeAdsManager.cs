/*
 * Off the device, draws the state of FakeAds with immediate-mode GUI every frame: a bottom banner,
 * a corner bubble, and full-screen buttons for a shown interstitial or offer wall. Pressing a
 * button clears its flag and tells the stored completion true.
 */
using System;
using UnityEngine;
using Valbezo;

public class FakeAdsManager : MonoBehaviour 
{
	public FakeAds _driver = null;

	public System.Action<bool> _curCallBack = null;
	public System.Action<bool> _onShowInterstitial = null;
			
	void OnGUI()
	{
		if (_driver._isBannerDisplayed)
		{
			// With the 0.1 ratio set by FakeAds and a 1080-pixel-high screen, the banner is 108
			// pixels tall and starts at y = 972.
			float bannerHeight = Screen.height * _driver._BannerHeightRatio;
			GUI.Box(new Rect(0, Screen.height - bannerHeight, Screen.width, bannerHeight), "Fake banner");
		}

		if (_driver._bShowFakeBubble)
		{
			GUI.Box(new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.1f), "Fake bubble");
		}

		Rect fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		if (_driver._bShowInterstitial && GUI.Button(fullScreen, "Close fake interstitial"))
		{
			_driver._bShowInterstitial = false;
			Finish(ref _onShowInterstitial);
		}

		if (_driver._isOfferDisplayedWall && GUI.Button(fullScreen, "Close fake offer wall"))
		{
			_driver._isOfferDisplayedWall = false;
			Finish(ref _curCallBack);
		}
    }

	// The ad was seen: its callback is told once.
	static void Finish(ref System.Action<bool> callback)
	{
		// The field is cleared before the call, so a completion that stores a new callback keeps
		// it.
		System.Action<bool> done = callback;
		callback = null;
		done(true);
    }
}
