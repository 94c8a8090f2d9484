using System;
using UnityEngine;
using Valbezo;
using HUD.InGame;

public partial class ValbezoGame : MonoBehaviour
{
    private static bool _isFirstLaunch;
    private static bool isInitializedUserGameCenter;
    private static bool isInitializedValbezoGame;

    private static ValbezoGame _instance = null;

    public static event Action onInitializationDone;

    public void Awake()
    {
        if (ValbezoGameAccessor._Instance == null)
        {
            ValbezoGameAccessor.Init(this);
        }

        DontDestroyOnLoad(this);
    }

    private void CheckTermsCOPPA()
    {
        const string firstTimePlayingKey = "@@@ChillingoTermsAndConditionsAlreadyOpenedKey";

        bool haveNeverPlayed = BasePlayerPrefsWrapper.GetInt(firstTimePlayingKey, 1) == 1;

        if (haveNeverPlayed)
        {
            ChillingoDebugFacade.LaunchTermsAndConditionScreen(CriteriaTermsHandler);
        }
        else
        {
            debug.Log("CheckTermsCOPPA:: have already played: " + ValbezoGame._isFirstLaunch);

            AdsManager.LoadAds();
        }
    }

    private void NeedToOpenTermsHandler()
    {
        NeedToOpenChillingoTCHandler.Init(result =>
        {
            GlobalPopUp.Clear();
            if (result)
            {
                debug.Log("NeedToOpenTermsHandler:: user decline terms -> Need to Re-open the terms");
            }
            else
            {
                debug.Log("NeedToOpenTermsHandler:: user accept terms -> We continue the game");

                if (gs.colocalization.needToUpdatePanAsiaFlags)
                {
                    debug.Log("need to update the panAsia flags");
                    ChillingoDebugFacade.LaunchTermsAndConditionScreen(CriteriaTermsHandler);
                }
                else
                {
                    debug.Log("not need to update the panAsia flags");
                    CheckAds();
                }
            }
        });

        NeedToOpenChillingoTCHandler.CallUnsignedTerms();
    }

    private void InitGameCenter()
    {
        debug.Log("InitGameCenter");
        #region GameCenterStart
#if UNITY_IOS
		GameCenterHandler.Initialize();
		GameCenterHandler.startInstance();
		
        GameCenterHandler.Signin((EUserGameCenterResult gameCenterResult) =>
		                          {
            CommunityManager.GetInstance().MoveToCommunityCasual();
			isInitializedUserGameCenter = true;

			debug.Log("gameCenterResult" + gameCenterResult);
			if (gameCenterResult == EUserGameCenterResult.kUserGameCenterResultOK || gameCenterResult == EUserGameCenterResult.kUserGameCenterResultNotAvailableOS)
			{
                ProceedLoading(GameCenterHandler.UnlockAllAchievementsIfEligible);
			}
			});
		
#endif
        #endregion
    }

    private void CriteriaTermsHandler(bool res)
    {
        debug.Log("CriteriaTermsHandler" + res);
        if (res)
        {
            debug.Log("The user should re-open Terms and Conditions Panel - Have not read T&C");
        }
        else
        {
            debug.Log("The user have read the T&C");
        }


        AdsManager.LoadAds();

        AdsManager.ShowBanners(EAdProvider.Chillingo);


        // Display the next pop
        ValbezoSystem.CallForNextMessage();
    }

    public static void CheckMusicVolume()
    {
        var audioObjectGO = GameObject.FindGameObjectWithTag(Tags.AudioMusic);
        if (audioObjectGO != null && ValbezoGame._Settings != null)
        {
            audioObjectGO.audio.volume = ValbezoGame._Settings.IsMusicOn
                ? 1f
                : 0f;
        }
    }

    private void CheckResolution()
    {
        if ((Screen.width == 1280 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1200))
        {
            Screen.SetResolution(960, 576, false);
        }
    }

    private void CheckAds()
    {
        if (!AdsManager.IsBannerNeeded())
            return;

        // Force init Pocket Change  here
        PocketChangeDebugFacade.Setup();

        if (AdsManager.IsAdDisplayable(EAdProvider.Chillingo))
        {
            debug.Log("Displaying ads");
            ChillingoDebugFacade.ShowAd();
        }
        else
        {
            debug.Log("Banner will not be displayed");
            // Inform internal_flow that Ads is not displayed
            AdsManager.onBannersEnabled(AdsManager.kNoProvider);
        }
    }

    private void OnDisableAdsBought(ShopItem item, int previousState)
    {
        if (GlobalShop.kPurchasableAds == item && AdsManager.IsAdDisplayable(EAdProvider.Chillingo))
        {
            ChillingoDebugFacade.HideAd();
        }
    }

    void shouldTriggerEvent()
    {
        // Declare that All ready
        isInitializedValbezoGame = true;
        ProceedLoading(null);
    }

    private void OnEnable()
    {
        ShopInAppHandler.enablePropChanged += OnDisableAdsBought;
    }

    void giveMoneyOnStart()
    {
        GlobalShop.kCoins9750.LocalizedPrice(priceSting =>
        {
            if (gs.ini.getBoolean(eInternalBool.kbInventoryIsInit))
                return;

            // We wait 10 seconds before giving the coins: this is the duration of the intro videos.
            const float kMoneyDelayOnStart = 10.0f;

            GeometricMoneyPopupAppearer kPopupAppearer = FindObjectOfType(typeof(GeometricMoneyPopupAppearer)) as GeometricMoneyPopupAppearer;
            Debug.Assert(kPopupAppearer);
            DelayedCall.sExecute(kPopupAppearer.Init, kMoneyDelayOnStart);
        });
    }

    private void OnApplicationQuit()
    {
    }
}
