using System;
using UnityEngine;

namespace Valbezo
{
	/// <summary>
	/// Test provider that implements all four ad interfaces and is driven by public flags instead
	/// of a network.
	/// </summary>
	public class FakeAds : IAdsInterstialProvider, IAdsBannerProvider, IAdsBubbleProvider, IAdsOfferProvider
	{
		#region Banner
		public float _BannerHeightRatio;
		public bool _isBannerDisplayed;
		#endregion
		
		#region Ad Offer
		public bool _isOfferCached;
		public bool _isOfferDisplayed;
		public bool _isOfferDisplayedWall;
		#endregion
		
		#region Ad Bubbles
		public bool _bShowFakeBubble;
		#endregion
		
		#region Interstitial
		public bool _isInterstitialCached;
		public bool _bShowInterstitial;
		#endregion
		
		/// <summary>
		/// This is the balance that CheckOfferwallCoins reports. SpendCoins subtracts with no
		/// floor, so 10 minus 25 leaves -15.
		/// </summary>
		public int _currentReward;
		GameObject _gameObject;

		public FakeAds()
		{
			_BannerHeightRatio = 0.1f;
			_gameObject = new GameObject("FakeAdsManager");
			GameObject.DontDestroyOnLoad(_gameObject);
			_gameObject.AddComponent<FakeAdsManager>()._driver = this;
		}
		
		#region Banner
		public void ShowBanner(string sLocation)
		{
			_isBannerDisplayed = true;
    	}
    	
    	public void HideBanner()
    	{
			_isBannerDisplayed = false;
    	}
		#endregion

		#region Ad Offer
		// Remove added money (car buying for exemple)
		public void SpendCoins(string context, int amount)
		{
    		// Take off money
    		_currentReward = _currentReward - amount;
    	}
    	
    	// We check for new offer here
		public void OfferInitialize()
		{
    		// Check for new offer here
    	}
    	
    	// Check current balance
    	public void CheckOfferwallCoins(Action<OfferData> completionAction)
    	{
    		// Check current balance
    		OfferData offer = new OfferData(_currentReward, "No error string", this, "Context");
    		// Call completion callback
    		completionAction(offer);
    	}
    	
    	// Show available offer inside full size popup
    	public void ShowOfferwall(Action<bool> completionAction)
    	{
    		// Set to true
    		if (_isOfferDisplayedWall != true
    		&& completionAction != null)
    		{
    			// _gameObject must carry a FakeAdsManager, or GetComponent returns null and this
    			// line throws. While the wall is shown, later calls are ignored and the first
    			// callback is kept.
    			_gameObject.GetComponent<FakeAdsManager>()._curCallBack = completionAction;
    			_isOfferDisplayedWall = true;
    		}
    	}

    	// Show available car to buy
    	public void ShowOffer(Action<bool> completionAction)
    	{
    		// Call callback
    		if (completionAction != null)
    		{
    			// Completes at once with true. With a null callback nothing changes, not even this
    			// flag.
    			_isOfferDisplayed = false;
    			completionAction(true);
    		}
    	}
    	
    	// Inform that a new offer is available
    	public void CacheOffer(Action<bool> completionAction)
    	{
    		// Tell that an offer is now cached
    		if (completionAction != null)
    		{
    			// A null callback leaves _isOfferCached unchanged.
    			_isOfferCached = true;
    			completionAction(true);
    		}
    	}

		#endregion
		
		#region Ad bubbles
		public void ShowBubbles()
		{
    		// Show ad bubble here
    		_bShowFakeBubble = true;
    	}
    	
    	public void HideBubbles()
    	{
    		// Hide ad bubble here
    		_bShowFakeBubble = false;
    	}
		#endregion
		
		#region Interstitial
		public void CacheInterstitial(string sLocation, Action<bool> completionAction)
		{
			_isInterstitialCached = true;
			if (completionAction != null)
			{
				completionAction(true);
			}
    	}
    	
    	public void ShowInterstitial(string sLocation, Action<bool> completionAction)
    	{
    		// If no interstitial is cached or the callback is null, the method returns and the
    		// callback is never invoked.
    		if (_isInterstitialCached == true && completionAction != null)
    		{
    			_gameObject.GetComponent<FakeAdsManager>()._onShowInterstitial = completionAction;
    			_bShowInterstitial = true;
    		}
    	}
		#endregion
	}
}
