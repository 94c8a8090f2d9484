/*
 * Exercises the ads, analytics, game-centre, debug-console and platform-configuration services
 * through their public calls. Reflection swaps private providers and drivers, or clears cached
 * singleton instances, wherever a test needs its own. Ads tests read the flags on the fake driver
 * that InitAds fetches from the fake ads manager. Analytics tests install a recording driver that
 * logs each event as its name plus flattened parameters. Each test starts with EngineHost.Reset,
 * and simulated steps let closes and transitions finish before the assertions run.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class PlatformServicesTests
    {
        /// <summary>
        /// Initialising all ads is expected to leave a fake ads manager in the scene. Its driver is
        /// returned so tests can read the show and offer-wall flags and set the reward.
        /// </summary>
        static FakeAds InitAds()
        {
            Ads.Instance.InitAllAds();
            return Object.FindObjectOfType<FakeAdsManager>()._driver;
        }

        /// <summary>
        /// Starts a movement switch, then runs one second in 0.1 s steps so the switch completes
        /// and its listeners see it.
        /// </summary>
        static void Switch(UIPanel source, UIPanel destination)
        {
            NavigationManager.LaunchSwitchStatic(source, destination, ETransitionType.Movement);
            EngineHost.Run(1f, 0.1f);
        }

        [Fact]
        public void InterstitialShowsWhenARuleCountsItsMenusAfterTheTutorialAndNotTwiceWithinTheDelay()
        {
            EngineHost.Reset();
            FakeAds ads = InitAds();
            new GameObject("Navigation").AddComponent<NavigationManager>();
            UIPanel main = new GameObject("Main").AddComponent<UIPanel>(), map = new GameObject("Map").AddComponent<UIPanel>();
            NavigationManager.SetInitialScreen(main);
            GameObject managerObject = new GameObject("Interstitials");
            // Kept inactive until its private rule list is set, so the manager wakes with the rule
            // already in place.
            managerObject.SetActive(false);
            // countMenuBetweenAds is 2; the switches below include two from main to map.
            InterstitialCondition rule = new InterstitialCondition { sourceMenu = main, destinationMenu = map, countMenuBetweenAds = 2, interstitialName = "Map" };
            EngineHost.SetField(managerObject.AddComponent<InterstitialManager>(), "_interstitialAdsConditions", new List<InterstitialCondition> { rule });
            // While the first tutorial mission is still flagged to launch, no interstitial is
            // expected.
            GameData.GetInstance().launchTutoMission1 = true;
            managerObject.SetActive(true);

            // Tutorial not done: the rule counts, no ad.
            Switch(main, map); Switch(map, main); Switch(main, map);
            Assert.False(ads._bShowInterstitial);

            GameData.GetInstance().launchTutoMission1 = false;
            // With the tutorial flag cleared, returning from the game is expected to show the ad
            // the rule has earned.
            managerObject.GetComponent<InterstitialManager>().BackFromInGame();
            Assert.True(ads._bShowInterstitial);
            bool? shown = null;
            // A second request made while an interstitial is open is answered false at once.
            Ads.Instance.ShowInterstitial("Other", result => shown = result);
            Assert.False(shown);
            // The fake closes its ad through a GUI button, and the step lets the close be
            // processed.
            EngineHost.ClickGUI("Close fake interstitial");
            EngineHost.Step(0.1f);
            Assert.False(ads._bShowInterstitial);

            // Two more menus, but within 300 s of the last ad.
            Switch(map, main); Switch(main, map); Switch(map, main); Switch(main, map);
            // Two more main-to-map switches are counted, yet the time since the last ad blocks
            // another one.
            Assert.False(ads._bShowInterstitial);

            // A direct call is shown and its callback told once the ad is closed.
            Ads.Instance.ShowSplashInterstitial(result => shown = result);
            EngineHost.ClickGUI("Close fake interstitial");
            EngineHost.Step(0.1f);
            Assert.True(shown);
            // Once ads are disabled, a request is answered false and nothing is shown.
            Ads.DisableAds();
            Ads.Instance.ShowInterstitial("Map", result => shown = result);
            Assert.False(shown);
            Assert.False(ads._bShowInterstitial);
        }

        // An interstitial provider that has no ad, and one that has, counting their calls.
        class CountingProvider : IAdsInterstialProvider
        {
            /// <summary>
            /// hasAd is the answer every call gives; calls counts cache and show calls together.
            /// </summary>
            public bool hasAd;
            public int calls;
            public void CacheInterstitial(string sLocation, System.Action<bool> completionAction) { calls++; completionAction(hasAd); }
            public void ShowInterstitial(string sLocation, System.Action<bool> completionAction) { calls++; completionAction(hasAd); }
        }

        [Fact]
        public void InterstitialProvidersAreTriedInTurnUntilOneHasAnAd()
        {
            EngineHost.Reset();
            InitAds();
            CountingProvider empty = new CountingProvider(), full = new CountingProvider { hasAd = true };
            // Replaces the private provider list in this order, so the empty provider is asked
            // first.
            typeof(Ads).GetField("_interstitialProviders", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(Ads.Instance, new List<IAdsInterstialProvider> { empty, full });
            bool? shown = null;

            // The empty one is asked, then the next; the ad after it is cached from the start again.
            Ads.Instance.ShowInterstitial("Menu", result => shown = result);
            // Trace: show on empty answers false, show on full answers true, then caching restarts
            // at empty, which fails, and moves on to full. That is 2 calls on each.
            Assert.True(shown);
            Assert.Equal(2, empty.calls);
            Assert.Equal(2, full.calls);

            // The next show starts at the provider that had one; with none left, the turn wraps and fails.
            Ads.Instance.ShowInterstitial("Menu", result => shown = result);
            // Empty is not asked this time, so its count stays 2.
            Assert.Equal(2, empty.calls);
            full.hasAd = false;
            Ads.Instance.ShowInterstitial("Menu", result => shown = result);
            Assert.False(shown);
            // Empty gets two more calls, raising 2 to 4, before the show is answered false.
            Assert.Equal(4, empty.calls);
        }

        /// <summary>
        /// Builds a button that sends the named function to the target when clicked. The object is
        /// named after the function.
        /// </summary>
        static GameObject Button(GameObject target, string functionName)
        {
            UIButtonMessage button = new GameObject(functionName).AddComponent<UIButtonMessage>();
            button.target = target;
            button.functionName = functionName;
            return button.gameObject;
        }

        [Fact]
        public void FreeCoinsButtonShowsTheTutorialOnceThenTheOfferWallAndPaysTheBalanceOnce()
        {
            EngineHost.Reset();
            FakeAds ads = InitAds();
            int money = Shop.Instance.Money;
            GameObject freeCoins = new GameObject("FreeCoins"), shown = new GameObject("FreeCoinsShown");
            // Both start inactive so the private fields are set before WatchVideo wakes. On
            // activation the shown object is expected to be active.
            freeCoins.SetActive(false);
            shown.SetActive(false);
            WatchVideo watchVideo = freeCoins.AddComponent<WatchVideo>();
            EngineHost.SetField(watchVideo, "_offerWall", true);
            EngineHost.SetField(watchVideo, "_tutoFree", new GameObject("TutoFree").AddComponent<PopupConfirm>());
            EngineHost.SetField(watchVideo, "_toBeSetInactiveIfNoFreeCoins", shown);
            freeCoins.SetActive(true);
            Assert.True(shown.activeSelf);

            // First use: the tutorial, not the ad; its OK button goes on to the offer wall.
            EngineHost.Click(Button(freeCoins, "OnWatchVideoClick"));
            // The first click opens the tutorial popup, not the wall.
            Assert.False(ads._isOfferDisplayedWall);
            EngineHost.Click(Button(freeCoins, "OnTutoOkClick"));
            Assert.True(ads._isOfferDisplayedWall);

            // The player earned 25 on the wall: given once the wall closes, then spent on the provider.
            ads._currentReward = 25;
            EngineHost.ClickGUI("Close fake offer wall");
            EngineHost.Step(0.1f);
            // The 25 is added to the shop money and the driver's reward drops to 0, so it is paid
            // only once.
            Assert.Equal(money + 25, Shop.Instance.Money);
            Assert.Equal(0, ads._currentReward);

            // Next time straight to the wall; nothing owed, nothing given.
            EngineHost.Click(Button(freeCoins, "OnWatchVideoClick"));
            EngineHost.ClickGUI("Close fake offer wall");
            EngineHost.Step(0.1f);
            // The reward is 0 this time, so the money stays at money + 25.
            Assert.Equal(money + 25, Shop.Instance.Money);
        }

        /// <summary>
        /// Logs each event as its name, a space and the flattened parameters, e.g.
        /// "AmmoUsed_E_MORTAR count=50;total=52".
        /// </summary>
        class RecordingAnalytics : AnalyticsDriver
        {
            public List<string> events = new List<string>();
            public void LogEvent(string sEventName, Dictionary<string, string> oDict) { events.Add(sEventName + " " + Analytics.FlattenParameters(oDict)); }
        }

        static RecordingAnalytics RecordAnalytics()
        {
            RecordingAnalytics analytics = new RecordingAnalytics();
            // Replaces the analytics singleton's private driver, so every event logged by the code
            // under test lands in the list.
            typeof(Analytics).GetField("_driver", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Analytics.Instance, analytics);
            return analytics;
        }

        // Raises a static event as its owner does, to the spy only (earlier tests' objects stay subscribed).
        static void Raise(System.Type owner, string name, params object[] args)
        {
            // Reads the private static delegate field and invokes only the handlers whose target
            // is a spy.
            foreach (System.Delegate handler in ((System.Delegate)owner.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetInvocationList())
            {
                if (handler.Target is InGameAnalyticsSpy)
                {
                    handler.DynamicInvoke(args);
                }
            }
        }

        [Fact]
        public void StatsSpySendsAnEventEveryStepKeepsTheRestSavedAndReportsTheMissionResult()
        {
            EngineHost.Reset();
            RecordingAnalytics analytics = RecordAnalytics();
            // Seeds the saved mortar counters: 45 in total and 45 not yet sent.
            PlayerPrefs.SetInt("Spy_AmmoUsed_E_MORTAR_Total", 45);
            PlayerPrefs.SetInt("Spy_AmmoUsed_E_MORTAR_Remainder", 45);
            new GameObject("Spy").AddComponent<InGameAnalyticsSpy>();
            // One step lets the spy start and subscribe before any event is raised.
            EngineHost.Step(0.1f);

            // Seven mortar shots: total 45 + 7 = 52 and remainder 52. 50 of the remainder is sent
            // and 2 is kept, as the asserts below show.
            for (int i = 0; i < 7; i++)
            {
                Raise(typeof(AbstractWeapon), "weaponUsedAmmo", AbstractWeapon.EWeapon.E_MORTAR);
            }
            // A box's death, triggered through the private method, is saved under Died_OTHER with
            // a total of 1 and sends no event.
            typeof(Hittable).GetMethod("TriggerDeathEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new GameObject("Box").AddComponent<Hittable>(), null);
            // A victory is reported with the default mission value.
            Raise(typeof(WaveManager), "MissionHasFinishedEvent", true, new WaveManager.MissionDescription());
            InGameScene.WillExitInGameScene();
            // The ammo event comes after the mission result, so it is sent on leaving the scene.
            // The second leave adds nothing.
            InGameScene.WillExitInGameScene();

            Assert.Equal(new[] { "MissionResult victory=True;mission=" + default(WaveManager.EMission), "AmmoUsed_E_MORTAR count=50;total=52" }, analytics.events);
            Assert.Equal(2, PlayerPrefs.GetInt("Spy_AmmoUsed_E_MORTAR_Remainder"));
            Assert.Equal(1, PlayerPrefs.GetInt("Spy_Died_OTHER_Total"));
        }

        [Fact]
        public void GameCenterSendsAchievementsWonSignedOutAtSignInAndRanksASubmittedScore()
        {
            EngineHost.Reset();
            RecordingAnalytics analytics = RecordAnalytics();
            UserGameCenter center = UserGameCenter.Instance;
            center.SignOut();
            center.Initialize();
            // Starts at a value the submit must overwrite.
            EUserGameCenterResult result = EUserGameCenterResult.UGCR_NotAvailableOS;
            center.SubmitRanking(1, 5, r => result = r);
            // Signed out, a ranking submit reports the service as unavailable.
            Assert.Equal(EUserGameCenterResult.UGCR_ServiceUnavailable, result);

            // Won while signed out: kept on the device, sent once signed in.
            center.UnlockAchievements((int)EAchievementsBFF.E_ACHIEVEMENT_MISSION_HARD);
            // While signed out, nothing reaches analytics.
            Assert.Empty(analytics.events);
            center.SignIn(r => result = r);
            Assert.Equal(EUserGameCenterResult.UGCR_OK, result);
            Assert.Equal("DebugPlayer", center.GetPlayerName());
            Assert.Equal(new[] { "AchievementUnlocked achievement=E_ACHIEVEMENT_MISSION_HARD" }, analytics.events);
            center.SignIn(r => result = r);
            // A second sign-in sends nothing new, so the list keeps one event.
            Assert.Single(analytics.events);

            // The best score heads its board; a later lower one takes its rank below.
            center.SubmitRanking(1, 1000000, r => result = r);
            List<KeyValuePair<string, long>> rows = null;
            // Reads 20 rows from rank 1; the best score comes first.
            center.ReadLeaderboard(1, 1, 20, r => rows = r);
            Assert.Equal(20, rows.Count);
            Assert.Equal(new KeyValuePair<string, long>("DebugPlayer", 1000000), rows[0]);
            center.SubmitRanking(1, -1, r => result = r);
            // From rank 41, 20 rows are asked for but 11 come back, the last holding the player's
            // -1, so the board ends at rank 51.
            center.ReadLeaderboard(1, 41, 20, r => rows = r);
            Assert.Equal(new KeyValuePair<string, long>("DebugPlayer", -1), rows[rows.Count - 1]);
            Assert.Equal(11, rows.Count);
        }

        [Fact]
        public void ConsoleCommandsOpenTheStorePageAndCancelTheScheduledNotifications()
        {
            EngineHost.Reset();
            BuildConfigVariables.Instance[RateThisApp.kRateUrlVariable] = "market://details?id=valbezo";
            // Clears the rater's cached instance, so the console command builds a new one that
            // reads the rate URL variable set just above.
            typeof(RateThisApp).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            DebugConsoleBusiness console = new GameObject("Console").AddComponent<DebugConsoleBusiness>();
            console.AdsRater(null);
            Assert.Equal("market://details?id=valbezo", EngineHost.OpenedUrls[EngineHost.OpenedUrls.Count - 1]);

            // Reaches the debug notification driver behind the singleton to inspect its pending
            // list.
            LocalNotificationDriverDebug notifications = (LocalNotificationDriverDebug)typeof(LocalNotification)
                .GetField("_driver", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LocalNotification.Instance);
            // One notification scheduled an hour ahead is pending; the console command then
            // empties the list.
            LocalNotification.Instance.CreateNotification("Gift", "Your gift is ready", System.DateTime.Now.AddHours(1), "icon", "sound");
            Assert.Single(notifications.pendingNotifications);
            console.DeleteAllLocalNotifications(null);
            Assert.Empty(notifications.pendingNotifications);
        }
        [Fact]
        public void TheBridgeReadsTheBuildConfigAndPicksTheGraphicConfigThatPresetsAndEffectsFollow()
        {
            EngineHost.Reset();
            // An XML build config with one variable and one enabled plugin.
            EngineHost.RegisterResource("BuildConfig", new TextAsset("<BuildConfig><Variable name=\"Channel\" value=\"store\"/><Plugin name=\"Game Center\" enabled=\"true\"/></BuildConfig>"));
            string processors = "<GraphicProcessors><Entry name=\"Stand-in renderer\" config=\"Low\"/></GraphicProcessors></GraphicConfig>";
            // The device list maps Desktop to Normal; the processor list maps one renderer to Low.
            EngineHost.RegisterResource("GraphicConfig", new TextAsset("<GraphicConfig><Devices><Entry name=\"Desktop\" config=\"Normal\"/></Devices>" + processors));
            FieldInfo instance = typeof(PlatformBridge).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            // Clearing the bridge's cached instance makes Instance read the registered resources
            // again.
            instance.SetValue(null, null);
            Assert.Equal(ConfigList.Normal, PlatformBridge.Instance.GraphConfigUsed);
            Assert.Equal("store", BuildConfigVariables.Instance["Channel"]);
            Assert.True(PlatformBridge.Instance.IsPluginEnabled("Game Center"));
            Assert.False(PlatformBridge.Instance.ContainsBuildConfigVariable("RateUrl"));
            // With no device entries, the processor entry decides, giving Low.
            EngineHost.RegisterResource("GraphicConfig", new TextAsset("<GraphicConfig><Devices/>" + processors));
            Assert.Equal(ConfigList.Low, new PlatformBridge().GraphConfigUsed);

            // Switching the config switches the presets; an effect element above it is dropped, its object destroyed.
            PlatformBridge.Instance.GraphConfigUsed = ConfigList.Low;
            // Low is expected to set the game graphic level to 1 and turn fog off.
            Assert.Equal(1, ValbezoGame.graphicLevel);
            Assert.False(GraphConfigManagementBFF.IsEnabled(GraphConfigManagementBFF.BFFGraphElement.Fog));
            GameObject smoke = new GameObject("Smoke"), decal = new GameObject("Decal");
            // Inactive so the private lists are filled before the effect wakes.
            smoke.SetActive(false);
            SimpleFx fx = smoke.AddComponent<SimpleFx>();
            System.Type kind = typeof(SimpleFx).GetNestedType("StaticFxElement", BindingFlags.NonPublic);
            object element = System.Activator.CreateInstance(kind, true);
            BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            kind.GetField("_go", field).SetValue(element, decal);
            // The element needs Normal, which is above the Low now in use, and asks for its object
            // to be destroyed when that need is not met.
            kind.BaseType.GetField("_minimumConfigRequirement", field).SetValue(element, ConfigList.Normal);
            FieldInfo behaviour = kind.BaseType.GetField("_notGoodBehavior", field);
            behaviour.SetValue(element, System.Enum.Parse(behaviour.FieldType, "DESTROY_GAME_OBJECT"));
            // Each of the five start lists gets an empty instance of its own field type; only the
            // static list gets the element.
            foreach (string list in new[] { "_particleSystemsAtStart", "_animationsAtStart", "_soundsAtStart", "_cameraShakeAtStart", "_staticElementAtStart" })
            {
                System.Collections.IList elements = (System.Collections.IList)System.Activator.CreateInstance(typeof(SimpleFx).GetField(list, field).FieldType);
                if (list == "_staticElementAtStart")
                {
                    elements.Add(element);
                }
                EngineHost.SetField(fx, list, elements);
            }
            smoke.SetActive(true);
            EngineHost.Step(0.1f);
            // Unity's overloaded == reports a destroyed object as null.
            Assert.True(decal == null);
            // Clears the bridge again and resets the galaxy graphic level config, so the Low
            // setting does not carry over into later tests.
            instance.SetValue(null, null);
            GalaxyConfig.inst.ForceSetGraphicLevelConfig(0, 5, 5);
        }
    }
}
