/*
 * Boots the game and keeps it alive across scene loads. Awake registers the accessor, and Start
 * counts the launch and then runs the start-up steps in a fixed order. Two static flags gate
 * onInitializationDone through ProceedLoading: one is set when the Game Center sign-in callback
 * runs, the other at the end of Start. Whichever of the two comes last raises the event. The terms
 * check decides whether ads start at once or after the terms flow, and buying ad removal switches
 * ads off through an event held only while the component is enabled.
 */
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
        // Both readiness flags go back to false on each Awake, so IsInitializationDone stays false
        // until sign-in and Start have both finished again.
        isInitializedUserGameCenter = false;
        isInitializedValbezoGame = false;

        // Only the first instance registers with the accessor; a later Awake leaves the existing
        // registration in place.
        if (ValbezoGameAccessor._Instance == null)
        {
            ValbezoGameAccessor.Init(this);
        }

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// The start-up sequence: each step goes on by itself (terms, sign-in, coins) and the last one
    /// declares the game ready.
    /// </summary>
    private void Start()
    {
        // The saved open count is incremented before any step runs, so the first launch reads 1,
        // the value the Loader's download prompt checks for.
        int openCount = gs.ini.getNum(eInternalNum.kiOpenCount) + 1;
        gs.ini.setNum(eInternalNum.kiOpenCount, openCount);
        _isFirstLaunch = openCount == 1;

        // shouldTriggerEvent runs last, so the game flag is set only after the other steps have
        // been started.
        CheckResolution();
        CheckTermsCOPPA();
        InitGameCenter();
        giveMoneyOnStart();
        shouldTriggerEvent();
    }

    /// <summary>
    /// True once both Game Center and the game have finished their initialization.
    /// </summary>
    public static bool IsInitializationDone
    {
        get
        {
            return isInitializedUserGameCenter && isInitializedValbezoGame;
        }
    }

    private void CheckTermsCOPPA()
    {
        const string firstTimePlayingKey = "@@@ChillingoTermsAndConditionsAlreadyOpenedKey";

        // A missing key reads as 1, so a fresh install counts as never played. The key is set to 0
        // right after, so this branch runs only once until the prefs are cleared.
        bool haveNeverPlayed = PlayerPrefs.GetInt(firstTimePlayingKey, 1) == 1;

        if (haveNeverPlayed)
        {
            TermsCOPPA.Instance.Initialize(NeedToOpenTermsHandler, CriteriaTermsHandler);
            PlayerPrefs.SetInt(firstTimePlayingKey, 0);
        }
        else
        {
            debug.Log("CheckTermsCOPPA:: have already played: " + ValbezoGame._isFirstLaunch);

            Ads.Instance.InitAllAds();
        }
    }

    private void NeedToOpenTermsHandler()
    {
        // The callback is registered before Show. A true result only clears notifications and
        // logs, so nothing else runs from that answer.
        TermsCOPPA.Instance.Init(result =>
        {
            NotificationsManager.Clear();
            if (result)
            {
                debug.Log("NeedToOpenTermsHandler:: user decline terms -> Need to Re-open the terms");
            }
            else
            {
                debug.Log("NeedToOpenTermsHandler:: user accept terms -> We continue the game");

                // When the pan-Asia flags need updating, the terms screen opens again and
                // CriteriaTermsHandler, not CheckAds, continues the flow.
                if (gs.colocalization.needToUpdatePanAsiaFlags)
                {
                    debug.Log("need to update the panAsia flags");
                    TermsCOPPA.Instance.LaunchTermsAndConditionScreen(CriteriaTermsHandler);
                }
                else
                {
                    debug.Log("not need to update the panAsia flags");
                    CheckAds();
                }
            }
        });

        TermsCOPPA.Instance.Show();
    }

    private void InitGameCenter()
    {
        debug.Log("InitGameCenter");
        #region GameCenterStart
		UserGameCenterBFF.Instance.Initialize();
		UserGameCenterBFF.Instance.startInstance();
		
        UserGameCenter.Instance.SignIn((EUserGameCenterResult gameCenterResult) =>
		                          {
            CommunityManager.GetInstance().MoveToCommunityCasual();
			// The Game Center flag is set whatever the sign-in result is.
			isInitializedUserGameCenter = true;

			debug.Log("gameCenterResult" + gameCenterResult);
			// Only these two results call ProceedLoading from here. If sign-in answers before
			// shouldTriggerEvent runs, this call returns early, and the later call raises the
			// event without the achievement unlock.
			if (gameCenterResult == EUserGameCenterResult.UGCR_OK || gameCenterResult == EUserGameCenterResult.UGCR_NotAvailableOS)
			{
                ProceedLoading(UserGameCenterBFF.Instance.UnlockAllAchievementsIfEligible);
			}
			});
		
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


        // Ads are initialized whatever res is, and Chillingo banners are shown before the next
        // queued message is requested.
        Ads.Instance.InitAllAds();

        Ads.Instance.ShowBanners(EAdProvider.Chillingo);


        // Display the next pop
        ValbezoSystem.CallForNextMessage();
    }

    public static void CheckMusicVolume()
    {
        var audioObjectGO = GameObject.FindGameObjectWithTag(Tags.AudioMusic);
        // Skipped when no object carries the AudioMusic tag or the settings are not available.
        if (audioObjectGO != null && ValbezoGame._Settings != null)
        {
            audioObjectGO.audio.volume = ValbezoGame._Settings.GetVolume(OptionsScreenEvents.kMusicVolumeKey);
        }
    }

    private void CheckResolution()
    {
        // Only these two exact sizes switch to a 960x576 window; any other resolution is left as
        // it is.
        if ((Screen.width == 1280 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1200))
        {
            Screen.SetResolution(960, 576, false);
        }
    }

    private void CheckAds()
    {
        // When no banner is needed, nothing runs, not even the PocketChange initialization.
        if (!Ads.Instance.IsBannerNeeded())
            return;

        // Force init Pocket Change  here
        PocketChange.Instance.Initialize();

        if (Ads.Instance.IsAdDisplayable(EAdProvider.Chillingo))
        {
            debug.Log("Displaying ads");
            Ads.Instance.ShowBubbles();
        }
        else
        {
            debug.Log("Banner will not be displayed");
            // Inform internal_flow that Ads is not displayed
            Ads.Instance.onBannersEnabled(Ads.kNoProvider);
        }
    }

    private void OnDisableAdsBought(ShopItem item, int previousState)
    {
        // Reacts only to the ad-removal item, and only while Chillingo ads are still displayable.
        if (Shop.kPurchasableAds == item && Ads.Instance.IsAdDisplayable(EAdProvider.Chillingo))
        {
            Ads.DisableAds();
        }
    }

    /// <summary>
    /// Once Game Center and the game are both initialized, runs extraAction and raises
    /// onInitializationDone.
    /// </summary>
    private void ProceedLoading(Action extraAction)
    {
        if (!IsInitializationDone)
        {
            return;
        }

        // extraAction runs before the listeners are notified, so achievements are unlocked before
        // the Loader sees its done flag.
        if (extraAction != null)
        {
            extraAction();
        }

        if (onInitializationDone != null)
        {
            onInitializationDone();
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
        // The handler is added on enable and removed on disable, so a disabled component does not
        // react to purchases.
        Shop.kPurchasableAds.OwnedCountHasChanged += OnDisableAdsBought;
    }

    private void OnDisable()
    {
        Shop.kPurchasableAds.OwnedCountHasChanged -= OnDisableAdsBought;
    }

    void giveMoneyOnStart()
    {
        // The price string is not used; the callback only marks when the start-coins check runs.
        // Once the inventory-init flag is true, no coins are scheduled.
        Shop.kCoins9750.LocalizedPrice(priceString =>
        {
            if (gs.ini.getBoolean(eInternalBool.kbInventoryIsInit))
                return;

            // We wait 10 seconds before giving the coins: this is the duration of the intro videos.
            const float kMoneyDelayOnStart = 10.0f;

            GeometricMoneyPopupAppearer popupAppearer = FindObjectOfType(typeof(GeometricMoneyPopupAppearer)) as GeometricMoneyPopupAppearer;
            Debug.Assert(popupAppearer);
            // Debug.Assert checks only in development builds; creating the popupAppearer.Init
            // delegate needs an appearer in the scene.
            DelayedCall.sExecute(popupAppearer.Init, kMoneyDelayOnStart);
        });
    }

    private void OnApplicationQuit()
    {
        SaveGame();
    }

    #region Statics
    /// <summary>
    /// Name of the scene the Loader loads next.
    /// </summary>
    public static string CurrentScene
    {
        get { return _currentScene; }
        set { _currentScene = value; }
    }
    /// <summary>
    /// Defaults to InGameScene; the Loader switches it to ResolutionTestScene when bundles are
    /// local.
    /// </summary>
    private static string _currentScene = "InGameScene";

    public static int graphicLevel;
    public static int currentFPS;

    public static Valbezo.Game.UserSettings _Settings
    {
        get
        {
            return Valbezo.Game.UserSettings.Instance;
        }
    }

    /// <summary>
    /// writeNow defaults to true; the shop debug handler passes false.
    /// </summary>
    public static void SaveGame(bool writeNow = true)
    {
        _Settings.Save(writeNow);
    }

    public static void LoadGame()
    {
        _Settings.Load();
    }
    #endregion

    /// <summary>
    /// Adds progress to a quest (a Character.EACharacterQuestType).
    /// </summary>
    public void UpdateQuestProgression(int questType, int amount)
    {
        // Kept in the save under "QuestProgression" + the quest type.
        string key = "QuestProgression" + questType;
        object progression = _Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, key);
        // A missing value counts as 0. With nothing stored and amount 3, 3 is saved; with 5
        // stored, it becomes 8. The (int) unboxing throws if the stored value is not a boxed int.
        _Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, key, (progression == null ? 0 : (int)progression) + amount);
    }
}
