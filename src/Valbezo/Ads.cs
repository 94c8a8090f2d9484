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
            _bAutoCache = true;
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
            _currentCacheInterstitialIndice = 0;
            _currentShowInterstitialIndice = 0;
            _currentShowOfferIndice = 0;
            _currentCacheOfferIndice = 0;
            _isAlreadyCachingInterstitial = _isAlreadyShowingInterstitial = _isAlreadyShowingOffer = _isAlreadyCachingOffer = _isAlreadyCheckingCoinsOnAds = false;
            CacheInterstitial(kSplashLocation, null);
        }

        const string kSplashLocation = "splash";

        /// <summary>
        /// Shows the splash interstitial.
        /// </summary>
        /// <param name="completionAction">Completion action.</param>
        public void ShowSplashInterstitial(Action<bool> completionAction)
        {
            if (_bAdsEnabled)
            {
                _splashInterstitialProvider.ShowInterstitial(kSplashLocation, result => Complete(completionAction, result));
            }
            else
            {
                Complete(completionAction, false);
            }
        }

        /// <summary>
        /// Caches the interstitial.
        /// </summary>
        /// <param name="sLocation">S location.</param>
        /// <param name="completionAction">Completion action.</param>
    	public void CacheInterstitial(string sLocation, Action<bool> completionAction)
    	{
            if (_isAlreadyCachingInterstitial)
            {
                Complete(completionAction, false);
                return;
            }
            _isAlreadyCachingInterstitial = true;
            _startCacheInterstitialIndice = _currentCacheInterstitialIndice;
            CacheInterstitialPrivate(sLocation, completionAction);
    	}

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        /// <param name="sLocation">S location.</param>
        /// <param name="completionAction">Completion action.</param>
    	public void ShowInterstitial(string sLocation, Action<bool> completionAction)
    	{
            if (!_bAdsEnabled || _isAlreadyShowingInterstitial)
            {
                Complete(completionAction, false);
                return;
            }
            _isAlreadyShowingInterstitial = true;
            _startShowInterstitialIndice = _currentShowInterstitialIndice;
            ShowInterstitialPrivate(sLocation, result =>
            {
                if (_bAutoCache)
                {
                    CacheInterstitial(sLocation, null);
                }
                Complete(completionAction, result);
            });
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
            if (_isAlreadyShowingOffer)
            {
                Complete(completionAction, false);
                return;
            }
            _isAlreadyShowingOffer = true;
            _startShowOfferIndice = _currentShowOfferIndice;
            CallProviderShowReward(type, result =>
            {
                if (!result && autoFallbackOnOtherType)
                {
                    _startShowOfferIndice = _currentShowOfferIndice;
                    ERewardedAdsType otherType = type == ERewardedAdsType.Video ? ERewardedAdsType.OfferWall : ERewardedAdsType.Video;
                    CallProviderShowReward(otherType, otherResult =>
                    {
                        _isAlreadyShowingOffer = false;
                        Complete(completionAction, otherResult);
                    });
                    return;
                }
                _isAlreadyShowingOffer = false;
                Complete(completionAction, result);
            });
        }

        /// <summary>
        /// Caches the offer.
        /// </summary>
        public void CacheOffer(ERewardedAdsType type, System.Action<bool> completionAction)
        {
            if (_isAlreadyCachingOffer)
            {
                Complete(completionAction, false);
                return;
            }
            _isAlreadyCachingOffer = true;
            _startCacheOfferIndice = _currentCacheOfferIndice;
            CacheOfferPrivate(type, completionAction);
        }

        /// <summary>
        /// Checks the rewarded coins on ads for a specific type.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="completionAction">Completion action.</param>
        public void CheckRewardedCoinsOnAds(ERewardedAdsType type, System.Action<List<OfferData>> completionAction)
        {
            if (_isAlreadyCheckingCoinsOnAds)
            {
                return;
            }
            _isAlreadyCheckingCoinsOnAds = true;
            serverCoinsAvailableForPlayerList = new List<OfferData>();
            _currentCheckCoinsIndice = 0;
            CheckRewardedCoinsOnAdsPrivate(type, completionAction);
        }

        /// <summary>
        /// Spends the reward coins.
        /// </summary>
        /// <param name="list">List.</param>
        public void SpendRewardCoins(List<OfferData> list)
        {
            foreach (OfferData offer in list)
            {
                offer.Provider.SpendCoins(offer.Context, offer.Amount);
            }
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

        /// <summary>
        /// The interstitial after a mission, at the location named after the provider and the result.
        /// </summary>
        public void ShowInterstitials(EAdProvider provider, LevelResultInfo levelResult)
        {
            if (IsAdDisplayable(provider))
            {
                ShowInterstitial(provider + (levelResult.victory ? "Victory" : "Defeat"), null);
            }
        }

        public void ShowOffer(EAdProvider provider)
        {
            if (IsAdDisplayable(provider))
            {
                ShowRewardedAds(ERewardedAdsType.OfferWall, true, null);
            }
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
            TryProviders(_interstitialProviders, _currentCacheInterstitialIndice, _startCacheInterstitialIndice,
                (provider, onResult) => provider.CacheInterstitial(sLocation, onResult),
                (indice, result) =>
                {
                    _currentCacheInterstitialIndice = indice;
                    _isAlreadyCachingInterstitial = false;
                    Complete(completionAction, result);
                });
    	}
    	void ShowInterstitialPrivate(string sLocation, System.Action<bool> completionAction)
    	{
            TryProviders(_interstitialProviders, _currentShowInterstitialIndice, _startShowInterstitialIndice,
                (provider, onResult) => provider.ShowInterstitial(sLocation, onResult),
                (indice, result) =>
                {
                    _currentShowInterstitialIndice = indice;
                    _isAlreadyShowingInterstitial = false;
                    completionAction(result);
                });
    	}
        void CallProviderShowReward(ERewardedAdsType type, System.Action<bool> completionAction)
        {
            TryProviders(_offerProviders, _currentShowOfferIndice, _startShowOfferIndice,
                (provider, onResult) =>
                {
                    ShowRewardDelegate showReward = type == ERewardedAdsType.Video ? (ShowRewardDelegate)provider.ShowOffer : provider.ShowOfferwall;
                    showReward(onResult);
                },
                (indice, result) =>
                {
                    _currentShowOfferIndice = indice;
                    completionAction(result);
                });
        }
        void CacheOfferPrivate(ERewardedAdsType type, System.Action<bool> completionAction)
        {
            TryProviders(_offerProviders, _currentCacheOfferIndice, _startCacheOfferIndice,
                (provider, onResult) => provider.CacheOffer(onResult),
                (indice, result) =>
                {
                    _currentCacheOfferIndice = indice;
                    _isAlreadyCachingOffer = false;
                    Complete(completionAction, result);
                });
        }
        void CheckRewardedCoinsOnAdsPrivate(ERewardedAdsType type, System.Action<List<OfferData>> completionAction)
        {
            if (_currentCheckCoinsIndice == _offerProviders.Count)
            {
                _isAlreadyCheckingCoinsOnAds = false;
                completionAction(serverCoinsAvailableForPlayerList);
                return;
            }
            _offerProviders[_currentCheckCoinsIndice].CheckOfferwallCoins(offer =>
            {
                serverCoinsAvailableForPlayerList.Add(offer);
                _currentCheckCoinsIndice++;
                CheckRewardedCoinsOnAdsPrivate(type, completionAction);
            });
        }

        /// <summary>
        /// Asks the providers in turn from indice, wrapping around, until one answers true or the
        /// turn is back at start; done gets the indice to keep and the answer.
        /// </summary>
        static void TryProviders<T>(List<T> providers, int indice, int start, Action<T, Action<bool>> call, Action<int, bool> done)
        {
            call(providers[indice], result =>
            {
                int next = (indice + 1) % providers.Count;
                if (!result && next != start)
                {
                    TryProviders(providers, next, start, call, done);
                }
                else
                {
                    done(result ? indice : next, result);
                }
            });
        }

        static void Complete(Action<bool> completionAction, bool result)
        {
            if (completionAction != null)
            {
                completionAction(result);
            }
        }

        /// <summary>
        /// Matches the Action&lt;bool&gt; completion shape of the provider ShowOffer and
        /// ShowOfferwall methods.
        /// </summary>
        delegate void ShowRewardDelegate(System.Action<bool> completionAction);

        #endregion
    }
}
