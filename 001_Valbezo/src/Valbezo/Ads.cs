using System;
using System.Collections.Generic;
using Valbezo.Game;
using UnityEngine;

namespace Valbezo
{
    /// <summary>
    /// Front end over the ad networks: one splash interstitial provider, lists of interstitial and
    /// offer providers, and one banner and one bubble provider.
    /// </summary>
    public class Ads
    {
        #region Variables

    	/// <summary>
    	/// Static, so DisableAds can switch ads off without holding an instance.
    	/// </summary>
    	static bool _bAdsEnabled;
    	static bool _bDisplayingBanner;
    	static bool _bAutoCache;
    	
    	IAdsInterstialProvider _splashInterstitialProvider;
    	List<IAdsInterstialProvider> _interstitialProviders;
    	
    	IAdsBannerProvider _bannerProvider;
    	
    	List<IAdsOfferProvider> _offerProviders;
    	
    	IAdsBubbleProvider _bubbleProvider;

        /// <summary>
        /// The game sets this hook for the Android back button. While it is null, nothing is wired.
        /// </summary>
        public System.Action _backNavigationAndroidHandler;

        // Are we in the middle of caching an interstitial.
        bool _isAlreadyCachingInterstitial = false;
        // Private indice to track the interstitial providers
        int _currentCacheInterstitialIndice;
        /// <summary>
        /// Kept apart from the current indice so a pass over the providers still knows where it
        /// started.
        /// </summary>
        int _startCacheInterstitialIndice;

        // Is the plugin showing an interstitial ad.
        bool _isAlreadyShowingInterstitial = false;
        // Private indice to track the interstitial providers
        int _currentShowInterstitialIndice;
        int _startShowInterstitialIndice;

        // Is the plugin showing an offer.
        bool _isAlreadyShowingOffer = false;
	    // Private indice to track the show offer providers
	    int _currentShowOfferIndice;
        int _startShowOfferIndice;

        // Are we in the middle of caching an offer.
        bool _isAlreadyCachingOffer = false;
        // Private indice to track the offer providers
        int _currentCacheOfferIndice;
        int _startCacheOfferIndice;

        // Check coins on Ads.
        bool _isAlreadyCheckingCoinsOnAds = false;
        /// <summary>
        /// Results gathered from the offer providers during a coin check.
        /// </summary>
        List<OfferData> serverCoinsAvailableForPlayerList;
        // Private indice to track the offer providers
        int _currentCheckCoinsIndice;
        
        // Singleton Access
        static Ads _instance = null;

        /// <summary>
        /// Names of the objects the ad popups are built on.
        /// </summary>
        public const string kBackgroundObject = "BackgroundObject";
        public const string kCanvasObject = "CanvasObject";
        public const EAdProvider kNoProvider = EAdProvider.None;

        #endregion

        public static Ads Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Ads();
                }
                return _instance;
            }
        }

        #region Constructor

        /// <summary>
        /// Ads Constructor
        /// </summary>
        public Ads()
        {
        }

        #endregion

        #region Helper

        /// <summary>
        /// Inits the all ads.
        /// </summary>
        public void InitAllAds()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _splashInterstitialProvider = Chartboost.Instance;
                _interstitialProviders = new List<IAdsInterstialProvider> { Chartboost.Instance, BurstlyIOS.Instance };
                _bannerProvider = BurstlyIOS.Instance;
                _offerProviders = new List<IAdsOfferProvider> { BurstlyIOS.Instance, FlurryAdsiOS.Instance };
                _bubbleProvider = ChillingoOfferSDK.Instance;
                ChillingoOfferSDK.Instance.Initialize();
            }
            else
            {
                FakeAds fakeAds = new FakeAds();
                _splashInterstitialProvider = fakeAds;
                _interstitialProviders = new List<IAdsInterstialProvider> { fakeAds };
                _bannerProvider = fakeAds;
                _offerProviders = new List<IAdsOfferProvider> { fakeAds };
                _bubbleProvider = fakeAds;
            }

            _bDisplayingBanner = false;
            _bAdsEnabled = true;
        }

        /// <summary>
        /// Shows the splash interstitial.
        /// </summary>
        /// <param name="completionAction">Completion action.</param>
        public void ShowSplashInterstitial(Action<bool> completionAction)
        {
        }

        /// <summary>
        /// Caches the interstitial.
        /// </summary>
        /// <param name="sLocation">S location.</param>
        /// <param name="completionAction">Completion action.</param>
    	public void CacheInterstitial(string sLocation, Action<bool> completionAction)
    	{
    	}

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        /// <param name="sLocation">S location.</param>
        /// <param name="completionAction">Completion action.</param>
    	public void ShowInterstitial(string sLocation, Action<bool> completionAction)
    	{
    	}

    	#region Banner methods
    	
    	/// <summary>
    	/// Shows the banner.
    	/// </summary>
    	/// <param name="sLocation">S location.</param>
    	public void ShowBanner(string sLocation)
    	{
    		if (_bAdsEnabled && !_bDisplayingBanner)
    		{
    			_bannerProvider.ShowBanner(sLocation);
    			_bDisplayingBanner = true;
    		}
    	}
    	
    	/// <summary>
    	/// Hides the banner.
    	/// </summary>
    	public void HideBanner()
    	{
    		_bannerProvider.HideBanner();
    		_bDisplayingBanner = false;
    	}

    	#endregion

        #region Rewarded methods

        /// <summary>
        /// Shows the rewarded ads fo a specific type.
        /// </summary>
        ///  <param name="type">ERewardedAdsType</param>
        ///  <param name="autoFallbackOnOtherType">if true and ads is not available for specified type,
        ///  the other type will be tryed and this method will return the result for the first showed type,
        ///  if false, the other will not be tryed</param>
        /// <param name="completionAction">Completion action.</param>
        public void ShowRewardedAds(ERewardedAdsType type, bool autoFallbackOnOtherType, System.Action<bool> completionAction)
        {
        }

        /// <summary>
        /// Caches the offer.
        /// </summary>
        public void CacheOffer(ERewardedAdsType type, System.Action<bool> completionAction)
        {
        }

        /// <summary>
        /// Checks the rewarded coins on ads for a specific type.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="completionAction">Completion action.</param>
        public void CheckRewardedCoinsOnAds(ERewardedAdsType type, System.Action<List<OfferData>> completionAction)
        {
        }

        /// <summary>
        /// Spends the reward coins.
        /// </summary>
        /// <param name="list">List.</param>
        public void SpendRewardCoins(List<OfferData> list)
        {
        }

        #endregion

        #region Ad Bubbles methods

        /// <summary>
        /// Shows the bubbles.
        /// </summary>
        public void ShowBubbles()
        {
            if (_bAdsEnabled)
            {
                _bubbleProvider.ShowBubbles();
            }
        }

        /// <summary>
        /// Hides the bubbles.
        /// </summary>
        public void HideBubbles()
        {
            _bubbleProvider.HideBubbles();
        }

        #endregion
        /// <summary>
        /// Static, so ads can be turned off before or without the instance.
        /// </summary>
        public static void DisableAds()
        {
            _bAdsEnabled = false;
            if (_instance != null && _instance._bannerProvider != null)
            {
                if (_bDisplayingBanner)
                {
                    _instance.HideBanner();
                }
                _instance.HideBubbles();
            }
        }

        public void ShowBrandBoostOffer(Action<string> completionActionOnOfferEnded)
        {
        }

        #region Per provider methods

        public bool IsBannerNeeded()
        {
            return _bAdsEnabled;
        }

        public bool IsAdDisplayable(EAdProvider provider)
        {
            return _bAdsEnabled && provider != kNoProvider;
        }

        /// <summary>
        /// The banner, at the location named after the provider.
        /// </summary>
        public void ShowBanners(EAdProvider provider)
        {
            ShowBanner(provider.ToString());
        }

        /// <summary>
        /// Told which provider's banners are on; with kNoProvider, none is shown.
        /// </summary>
        public void onBannersEnabled(EAdProvider provider)
        {
            if (provider == kNoProvider && _bDisplayingBanner)
            {
                HideBanner();
            }
        }

        public void ShowInterstitials(EAdProvider provider, LevelResultInfo levelResult)
        {
            throw new NotImplementedException();
        }

        public void ShowOffer(EAdProvider provider)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion
        
        #region Private
        /// <summary>
        /// Caches the interstitial private.
        /// </summary>
        /// <param name="sLocation">S location.</param>
        /// <param name="completionAction">Completion action.</param>
    	void CacheInterstitialPrivate(string sLocation, System.Action<bool> completionAction)
    	{
    	}
    	void ShowInterstitialPrivate(string sLocation, System.Action<bool> completionAction)
    	{
    	}
        void CallProviderShowReward(ERewardedAdsType type, System.Action<bool> completionAction)
        {
        }
        void CacheOfferPrivate(ERewardedAdsType type, System.Action<bool> completionAction)
        {
        }
        void CheckRewardedCoinsOnAdsPrivate(ERewardedAdsType type, System.Action<List<OfferData>> completionAction)
        {
        }

        /// <summary>
        /// Matches the Action&lt;bool&gt; completion shape of the provider ShowOffer and
        /// ShowOfferwall methods.
        /// </summary>
        delegate void ShowRewardDelegate(System.Action<bool> result);

        #endregion
    }
}
