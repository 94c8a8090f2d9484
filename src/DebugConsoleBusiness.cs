/*
 * Debug console commands that start ad, offer, rating, notification and terms SDK calls with fixed
 * test settings. Each public method takes the console's argument array but reads none of it.
 * Several send the SDK's answer back to the console through a logging callback. What each call
 * does is up to the singleton or facade it reaches.
 */
using Valbezo;
using System.Collections.Generic;
using UnityEngine;

public class DebugConsoleBusiness : MonoBehaviour
{

    private System.Action<int, string> completionActionTest;

    public void Chartboost(object[] args)
    {
        Valbezo.Chartboost.Instance.ShowMoreApp(b => DebugConsole.LogMessage("Chartboost more apps result : " + b));
    }

    public void Chillingo(object[] args)
    {
        // One callback serves both the SDK's initialization and the bubble display, so both
        // results log under the same text.
        System.Action<bool> doneAction = res =>
        {
            DebugConsole.LogMessage("Chillingo Ad succeed to appear : " + res);
        };
        var option = new ChillingoInitOptions();
        option.prefabPath = "Prefabs/UI/ChillingoPopupPrefab";
        option.splashInfo = new ChillingoSplash
        {
            appID = 0,
            appName = "Galaxy on Fire",
            appIconUrl = "http://a401.phobos.apple.com/us/r30/Purple4/v4/1d/9e/26/1d9e2669-173c-86a5-196e-023b00f0934c/icon175x175.jpeg"
        };
        var information = new ChillingoInfoAD
        {
            strEmail = "contact@studio.example"
        };
        // ShowBubbles is called straight after Initialize, without waiting for its callback.
        ChillingoOfferSDK.Instance.Initialize(Ads.kBackgroundObject, Ads.kCanvasObject, option, doneAction, null, information);
        ChillingoOfferSDK.Instance.ShowBubbles(doneAction);
    }
    public void GetMoreGames(object[] args)
    {
        Valbezo.GetMoreGames.Instance.Show(b => DebugConsole.LogMessage("Get more games result : " + b));
    }

    public void Flurry(object[] args)
    {
        // As Analytics: Flurry has a driver on iOS only.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            DebugConsole.LogMessage("Flurry: no driver on " + Application.platform + ", analytics go to AnalyticsDriverDebug");
            return;
        }
        // Reached on the iOS player only: the key is set before activation.
        AnalyticsDriverFlurryiOS.SetFlurryAPIKey("YOUR_FLURRY_API_KEY");
        AnalyticsDriverFlurryiOS.Activate();
    }

    public void MoPubAds(object[] args)
    {
        // The three ad unit ids travel in one settings object; the second argument is null.
        MoPubAdsDebugFacade.Activate(new MoPubSetting { bannerID = "YOUR_MOPUB_BANNER_ID", interstitialID = "YOUR_MOPUB_INTERSTITIAL_ID", moreAppsID = "YOUR_MOPUB_MORE_APPS_ID" }, null);
    }

    public void MillenialMediaAds(object[] args)
    {
        MillenialMediaAdsDebugFacade.setupMMAccount("YOUR_MM_ACCOUNT_ID");
        // The account is set up first, then a fullscreen ad is requested with direct sales allowed
        // and a 60 second timeout.
        MillenialMediaAdsDebugFacade.requestFullscreen("YOUR_MM_APID", new MMAdOptions() { AllowDirectSale = true, TimeOutInSeconds = 60 }, "YOUR_MM_APID", b => DebugConsole.LogMessage("Millenial Media fullscreen result : " + b));
    }

    public void FlurryAds(object[] args)
    {
        // A banner and a takeover ad for the full-app space are created before that same space is
        // fetched and shown.
        FlurryBannersHandler.createBanner(200, 200, HorizontalAlignment.MIDDLE, VerticalAlignment.MIDDLE, true);
        global::FlurryAds.createTakeoverAd(global::FlurryAds.TAKEOVER_AD_FULL_APP, true, 120);
        global::FlurryAds.fetchAndDisplayAdForSpace(global::FlurryAds.TAKEOVER_AD_FULL_APP, b => DebugConsole.LogMessage("Flurry ad result : " + b));
    }

    private void OnCoinsGetByOfferWall(int amount, string text)
    {
        GameBuildVariables.setExplicitlyUsingTestOfferwallServer(false);
        debug.Log("OnCoinsGetByOfferWall: " + amount + " " + text + ". Env: ");
    }

    public void PocketChange(object[] args)
    {
        // AdsBanners, AdsInterstitials and AdsOffer request from the provider of the same name.
        Valbezo.PocketChange.Instance.Initialize();
    }

    public void AdsBanners(object[] args)
    {
        Ads.Instance.ShowBanners(EAdProvider.PocketChange);
    }

    public void AdsInterstitials(object[] args)
    {
        // A fixed end-of-mission result is built just to drive the interstitial call.
        Ads.Instance.ShowInterstitials(EAdProvider.PocketChange, LevelResultInfo.GetEndMissionStruct(true, 20, 1, 5, 2, 200, 500, true, 0, 1));
    }

    private void offerwallCompletionHandler(List<OfferData> offers)
    {
        debug.Log("Callback called with " + offers.Count);
    }

    private void CallbackToCheckCoins(bool result)
    {
        debug.Log("CheckEnoughCoinsAndVideo : " + result + " . Env :" + GameBuildVariables.CurrentEnv);
    }

    public void AdsOffer(object[] args)
    {
        Ads.Instance.ShowOffer(EAdProvider.PocketChange);
    }

    public void AdsRater(object[] args)
    {
        RateThisApp.Instance.LaunchRateThisApp();
    }

    /// <summary>
    /// The alert and badge options are combined with a bitwise OR into one request.
    /// </summary>
    public void CreateLocalNotifications(object[] args)
    {
        // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
        LocalNotification.Instance.RegisterClientForLocalNotificationsWithBadge(LocalNotification.AuthorizationOptions.kRequestAuthorizationAlert | LocalNotification.AuthorizationOptions.kRequestAuthorizationBadge);
    }

    public void DeleteAllLocalNotifications(object[] args)
    {
        LocalNotification.Instance.DeleteAllNotifications();
    }

    public void TermsChillingo(object[] args)
    {
        var option = new ChillingoInitOptions();
        // Initializes the SDK with default options and no callbacks, then opens the terms screen;
        // both of its callbacks log the same text.
        ChillingoOfferSDK.Instance.Initialize(Ads.kBackgroundObject, Ads.kCanvasObject, option, null, null);
        TermsCOPPA.Instance.LaunchTermsAndConditionScreen(res =>
        {
            DebugConsole.LogMessage("The user has accepted the terms : " + res);
        }, res =>
        {
            DebugConsole.LogMessage("The user has accepted the terms : " + res);
        });
    }
}
