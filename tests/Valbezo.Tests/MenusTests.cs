using System;
using System.Collections.Generic;
using UnityEngine;
using Valbezo.Game;
using Xunit;

namespace Valbezo.Tests
{
    // A popup that keeps what it was shown with; OK calls its target back like the game's popups.
    public class RecordingPopup : AbstractValbezoPopup
    {
        public static List<string> s_shown = new List<string>();

        public override void ShowPopup(object[] args)
        {
            s_shown.Add(name + (args != null && args.Length > 0 ? " " + args[0] : ""));
        }

        public void Ok()
        {
            if (args != null && args.Length > 3 && args[2] != null)
            {
                ((GameObject)args[2]).SendMessage((string)args[3]);
            }
            OnFinish();
        }
    }

    public class MenusTests : IDisposable
    {
        // The popups left open close, so the next test starts with an empty popup queue.
        public void Dispose()
        {
            NotificationsManager.Clear();
            FB.IsLoggedIn = false;
        }

        static Transform s_root;
        static readonly string[] s_maps = { StaticGameData.mapInfos[0].mapName, StaticGameData.mapInfos[1].mapName, StaticGameData.mapInfos[2].mapName };

        // A widget under parent (or the scene root) with its serialized fields.
        static T W<T>(Component parent, string name, params object[] fields) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent != null ? parent.transform : s_root;
            T component = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(component, (string)fields[i], fields[i + 1]);
            }
            return component;
        }

        static GameObject Button(Component parent, Component target, string function)
        {
            return W<UIButtonMessage>(parent, function, "target", target.gameObject, "functionName", function).gameObject;
        }

        static void Save(string key, object value)
        {
            Dictionary<string, object> gameplay;
            ValbezoGame._Settings.GetEnvironnementDict(EEnvDict.E_ENV_DICT_GAMEPLAY, out gameplay);
            gameplay[key] = value;
        }

        // A fresh save, an inactive scene root, the navigation and the mission variables.
        static void Scene()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            MainMenuScreenBFF.fromMissions = false;
            s_root = new GameObject("Menus").transform;
            s_root.gameObject.SetActive(false);
            W<NavigationManager>(null, "Navigation");
            W<MissionVariables>(null, "MissionVariables");
            W<GiftItemManager>(null, "GiftItemManager");
        }

        // A fresh shop with money, from the bundled catalogue.
        static void Shop(int money)
        {
            foreach (Type type in new[] { typeof(Valbezo.Shop), typeof(PrivateShopInternalFacade) })
            {
                type.GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
            Valbezo.Shop.ServerUrl = new Uri(System.IO.Directory.CreateTempSubdirectory("valbezo-menus").FullName).AbsoluteUri + "/";
            Valbezo.Shop.Instance.AddMoney(money);
        }

        // Children found by name: labels, sprites, a price and a button sending function to target.
        static void Row(Component row, string function, string[] labels, string[] sprites)
        {
            if (function != null)
            {
                SerializedPriceEntry price = W<SerializedPriceEntry>(row, "Price");
                Array.ForEach(new[] { "NormalPrice", "PromotedOldPrice", "PromotedNewPrice", "PromoLabel", "OwnedCount" }, name => W<UILabel>(price, name));
                Array.ForEach(new[] { "NormalPriceContainer", "PromotedPriceContainer", "PromotedBadge", "PartiallyOwnedBadge" }, name => W<UIWidget>(price, name));
                W<UIButton>(price, "BuyButton");
                W<UISprite>(price, "DollarsSprite");
                Button(W<UIButton>(row, "ActionButton"), row, function);
            }
            Array.ForEach(labels, name => W<UILabel>(row, name));
            Array.ForEach(sprites, name => W<UISprite>(row, name));
        }

        static string Text(Component row, string name)
        {
            return global::Utils.FindInChildren<UILabel>(row, name).text;
        }

        static TutoMenuManagerBFF TutoMenu()
        {
            TutoMenuManagerBFF tuto = W<TutoMenuManagerBFF>(null, "TutoMenu");
            foreach (string list in new[] { "_panelTutoMap", "_panelTutoBrief", "_panelTutoMapToWeapon", "_panelTutoWeapon", "_panelTutoUpgrade", "_panelTutoBackToMapFromUpgrade" })
            {
                EngineHost.SetField(tuto, list, new List<UIPanel> { W<UIPanel>(tuto, list) });
            }
            return tuto;
        }

        [Fact]
        public void SplashMainMenuMapAndBriefLeadIntoTheMission()
        {
            Scene();
            GameData.GetInstance().launchTutoMission1 = false;
            GameData.GetInstance().displayTutoUpgradingTank = false;
            Save("Won_" + s_maps[0], true);
            Save("HighScore_" + s_maps[0], 1234);
            Save("Medal_" + s_maps[0] + "_E_MEDAL_SERVICE_STAR", true);
            Save("DailyGiftDate", DateTime.Now.ToString("yyyy-MM-dd"));
            bool missionLoaded = false;
            EngineHost.RegisterScene(s_maps[0], () => missionLoaded = true);
            W<LoadingSceneManager>(null, "Loading", "_slider", W<UISlider>(null, "Slider"), "_loadingText", W<UILabel>(null, "Percent"));

            UIPanel main = W<UIPanel>(null, "Main"), map = W<UIPanel>(null, "Map"), brief = W<UIPanel>(null, "Brief");
            SocialBarBFF social = W<SocialBarBFF>(main, "Social", "optionsButton", W<UIButton>(main, "Options"), "facebookButton", W<UIButton>(main, "Facebook"),
                "gmgButton", W<UIButton>(main, "Gmg"), "pocketChangeButton", W<UIButton>(main, "PocketChange"), "firstYPosition", 100f, "spaceBetweenButtons", 40f);
            object[] mainFields = { "mapPanel", map, "socialBar", social, "windowsXboxPanel", W<UIPanel>(main, "Xbox") };
            MainMenuScreenBFF mainMenu = W<MainMenuScreenBFF>(main, "MainMenu", mainFields);
            foreach (string toggle in new[] { "_unlockAllMissions", "_unlockAllWeapons", "_enableTuto", "achievementsBtn", "leaderboardsBtn", "panelGooglePlus" })
            {
                EngineHost.SetField(mainMenu, toggle, W<UISprite>(main, toggle).gameObject);
            }
            GameObject play = Button(main, mainMenu, "GoToMapOrGame");

            BriefPanelBFF briefing = W<BriefPanelBFF>(brief, "Briefing", "playButton", W<UIButton>(brief, "Play"), "_armorTutoArrow", W<UIPanel>(brief, "Arrow"),
                "surrenderButton", new GameObject("Surrender"), "continueButton", new GameObject("Continue"),
                "easyButton", W<UIButton>(brief, "Easy").gameObject, "hardButton", W<UIButton>(brief, "Hard").gameObject);
            foreach (string label in new[] { "mapTitle", "highScoreCount", "missionTitle", "missionGoal", "missionDesc" })
            {
                EngineHost.SetField(briefing, label, W<UILabel>(brief, label));
            }
            foreach (string medal in new[] { "ServiceCross", "ServiceStar", "SoldierMedal" })
            {
                W<UISlicedSprite>(briefing, medal);
                W<UISlicedSprite>(briefing, medal + "No");
            }

            UIPanel europe = W<UIPanel>(map, "Europe");
            UIMapTileBFF[] tiles = new UIMapTileBFF[3];
            for (int i = 0; i < 3; i++)
            {
                tiles[i] = W<UIMapTileBFF>(europe, "Tile" + i, "LevelName", s_maps[i]);
                W<UISprite>(tiles[i], "Sprite");
                tiles[i].gameObject.AddComponent<BoxCollider>();
                tiles[i].tweenTarget = tiles[i].transform.GetChild(0).gameObject;
            }
            TutoMenuManagerBFF tuto = TutoMenu();
            MapMenuScreenBFF mapMenu = W<MapMenuScreenBFF>(map, "MapMenu", "StartPanel", W<UIPanel>(map, "Start"), "MainMenuPanel", main, "briefingScreen", brief,
                "dailyGift", W<DailyGiftBFF>(map, "DailyGift"), "_europeMap", europe, "_russianMap", W<UIPanel>(map, "Russia"), "socialBar", social, "_tutoMenuManager", tuto);
            GameObject start = Button(map, mapMenu, "onStartGame");
            GameObject hard = Button(brief, briefing, "OnHardClick");
            GameObject go = Button(brief, briefing, "onStartGame");

            SplashPanelBFF splash = W<SplashPanelBFF>(null, "Splash", "_GoDirectlyToThatPanel", main);
            map.gameObject.SetActive(false);
            brief.gameObject.SetActive(false);
            main.gameObject.SetActive(false);
            s_root.gameObject.SetActive(true);
            EngineHost.Step(0.1f);
            // Shown once a run: enabled again, the splash hands over to the main menu at once.
            splash.gameObject.SetActive(false);
            splash.gameObject.SetActive(true);
            Assert.False(splash.gameObject.activeSelf);
            Assert.True(main.gameObject.activeSelf);
            Assert.Same(main, NavigationManager.CurrentScreen);
            Assert.True(social.gameObject.activeSelf);

            EngineHost.Click(play);
            EngineHost.Run(1f, 0.1f);
            Assert.Same(map, NavigationManager.CurrentScreen);
            Assert.False(social.gameObject.activeSelf);
            Assert.True(tuto.transform.Find("_panelTutoMap").gameObject.activeSelf);
            // Won, current (selected on arrival) and closed tiles; a closed tile does not answer.
            Assert.Equal(new[] { UIMapTileBFF.EMapTileState.Finished, UIMapTileBFF.EMapTileState.CurrentSelected, UIMapTileBFF.EMapTileState.Closed },
                Array.ConvertAll(tiles, tile => tile.CurrentState));
            Assert.Equal(Color.grey, tiles[2].GetComponentInChildren<UISprite>().color);
            EngineHost.Click(tiles[2].gameObject);
            Assert.Equal(s_maps[1], MissionVariables.Instance.nextMap);
            EngineHost.Click(tiles[0].gameObject);
            Assert.Equal(s_maps[0], MissionVariables.Instance.nextMap);
            Assert.Equal(UIMapTileBFF.EMapTileState.Current, tiles[1].CurrentState);
            Assert.Equal(UIMapTileBFF.EMapTileState.Selected, tiles[0].CurrentState);

            EngineHost.Click(start);
            EngineHost.Run(1f, 0.1f);
            Assert.Same(brief, NavigationManager.CurrentScreen);
            Assert.False(tuto.transform.Find("_panelTutoMap").gameObject.activeSelf);
            Assert.True(tuto.transform.Find("_panelTutoBrief").gameObject.activeSelf);
            Assert.Equal("1234", briefing.highScoreCount.text);
            Assert.True(global::Utils.FindInChildren<UISlicedSprite>(brief, "ServiceStar").enabled);
            Assert.False(global::Utils.FindInChildren<UISlicedSprite>(brief, "ServiceStarNo").enabled);
            Assert.False(global::Utils.FindInChildren<UISlicedSprite>(brief, "ServiceCross").enabled);
            Assert.True(briefing.hardButton.activeSelf);
            EngineHost.Click(hard);
            Assert.Equal(WaveManager.EMission.E_MISSION_HARD, MissionVariables.Instance.nextMission);

            EngineHost.Click(go);
            EngineHost.Run(1f, 0.1f);
            Assert.True(missionLoaded);
            Assert.Equal(s_maps[0], Application.loadedLevelName);
        }
    
        [Fact]
        public void ArmoryBuysEquipsAndUpgradesWeaponsAndTheAirSupportShopSellsCrates()
        {
            Scene();
            Shop(10000);
            UIPanel map = W<UIPanel>(null, "Map"), armory = W<UIPanel>(null, "Armory"), upgrades = W<UIPanel>(null, "Upgrades"), air = W<UIPanel>(null, "Air");
            UpgradeScreenBFF upgradeScreen = upgrades.gameObject.AddComponent<UpgradeScreenBFF>();
            EngineHost.SetField(upgradeScreen, "_titleLabel", W<UILabel>(upgrades, "Title"));
            UpgradeScreenItemBFF[] upgradeRows = new UpgradeScreenItemBFF[4];
            for (int i = 0; i < 4; i++)
            {
                UpgradeScreenItemBFF row = upgradeRows[i] = W<UpgradeScreenItemBFF>(upgradeScreen, "Upgrade" + i);
                EngineHost.SetField(row, "_buttonLabel", W<UILabel>(row, "ButtonLabel"));
                EngineHost.SetField(row, "_pricePanel", W<UIPanel>(row, "PricePanel"));
                W<UIPanel>(row, "Unlocked");
                Row(row, "ActionButtonClick", new[] { "Title", "Desc" }, new[] { "Star", "UpgradeSprite", "Background" });
                Row(W<UpgradeItemLockedBFF>(row, "Locked"), null, new[] { "Collection", "RemainingInCollection", "UnlockAt", "RemainingItem" }, new string[0]);
            }
            WeaponPanelBFF panel = W<WeaponPanelBFF>(armory, "Weapons", "upgradePanel", upgradeScreen, "_tutoMenuManager", TutoMenu());
            WeaponItemBFF[] weapons = new WeaponItemBFF[2];
            AbstractWeapon.EWeapon[] kinds = { AbstractWeapon.EWeapon.E_MACHINEGUN, AbstractWeapon.EWeapon.E_GRENADE };
            for (int i = 0; i < 2; i++)
            {
                WeaponItemBFF row = weapons[i] = W<WeaponItemBFF>(panel, "Weapon" + i, "eWeapon", kinds[i], "parentPanel", armory);
                Row(row, "ActionButtonClick", new[] { "Title", "BuyButtonLabel" }, new[] { "WeaponSprite", "Background", "CheckBox" });
                Row(W<WeaponItemLockedBFF>(row, "Locked"), null, new[] { "RankLabel", "RemainingRankNumberLabel" }, new string[0]);
                Row(W<WeaponItemStarButtonBFF>(row, "Stars"), null, new string[0], new[] { "Star1", "Star2", "Star3", "Empty1", "Empty2", "Empty3" });
            }
            AirSupportItemBFF crate = W<AirSupportItemBFF>(W<AirSupportPanelBFF>(air, "AirSupport"), "Supplies", "airSupportName", StaticGameData.airSupportSupplies,
                "_labelNormalPrice", W<UILabel>(air, "LabelNormalPrice"), "_spriteDollar", W<UISprite>(air, "Dollar"));
            Row(crate, "ActionButtonClick", new[] { "BuyLabel" }, new[] { "Crate" });
            Row(W<WeaponItemLockedBFF>(crate, "Locked"), null, new[] { "RankLabel", "RemainingRankNumberLabel" }, new string[0]);
            foreach (UIPanel screen in new[] { armory, upgrades, air })
            {
                screen.gameObject.SetActive(false);
            }
            s_root.gameObject.SetActive(true);
            EngineHost.Step(0.1f);
            NavigationManager.SetInitialScreen(map);
            NavigationManager.LaunchSwitchStatic(map, armory, ETransitionType.Fade);
            EngineHost.Run(1f, 0.1f);

            // The grenade waits for rank 2; the machine gun is bought, equipped, then upgraded.
            Assert.Equal(new[] { "T_BUY", "T_LOCKED" }, Array.ConvertAll(weapons, row => Text(row, "BuyButtonLabel")));
            Assert.Equal(StaticGameData.levels[2].levelKeyLoc, Text(weapons[1], "RankLabel"));
            Assert.Equal("2", Text(weapons[1], "RemainingRankNumberLabel"));
            GameObject action = weapons[0].transform.Find("ActionButton").GetChild(0).gameObject;
            EngineHost.Click(action);
            Assert.Equal(8500, Valbezo.Shop.Instance.Money);
            Assert.Equal("T_EQUIP", Text(weapons[0], "BuyButtonLabel"));
            EngineHost.Click(action);
            Assert.Equal(AbstractWeapon.EWeapon.E_MACHINEGUN, MissionVariables.EquippedLongPressWeapon);
            Assert.True(global::Utils.FindInChildren<UISprite>(weapons[0], "CheckBox").enabled);
            Assert.Equal("T_UPGRADE", Text(weapons[0], "BuyButtonLabel"));

            EngineHost.Click(action);
            EngineHost.Run(1f, 0.1f);
            Assert.Same(upgrades, NavigationManager.CurrentScreen);
            Assert.Equal("machinegun", upgradeScreen.GetComponentInChildren<UILabel>().text);
            Assert.False(upgradeRows[3].gameObject.activeSelf);
            EngineHost.Click(upgradeRows[0].transform.Find("ActionButton").GetChild(0).gameObject);
            Assert.Equal(8000, Valbezo.Shop.Instance.Money);
            Assert.True(global::Utils.FindInChildren<UISprite>(upgradeRows[0], "Star").enabled);
            Assert.Equal("T_UPGRADED", Text(upgradeRows[0], "ButtonLabel"));
            Assert.False(upgradeRows[0].transform.Find("ActionButton").GetComponent<UIButton>().isEnabled);
            Assert.Equal(new[] { true, false, false }, Array.ConvertAll(weapons[0].GetComponentsInChildren<UISprite>(true), sprite => sprite.enabled).AsSpan(3, 3).ToArray());

            NavigationManager.LaunchSwitchStatic(upgrades, air, ETransitionType.Fade);
            EngineHost.Run(1f, 0.1f);
            Assert.Equal("250", Text(air, "LabelNormalPrice"));
            EngineHost.Click(crate.transform.Find("ActionButton").GetChild(0).gameObject);
            Assert.Equal(7750, Valbezo.Shop.Instance.Money);
            Assert.Equal(1, ((ShopItem)Valbezo.Shop.kShopData[StaticGameData.airSupportSupplies]).OwnedCount);
            Assert.Equal("T_BUY", Text(crate, "BuyLabel"));
        }
    
        [Fact]
        public void ResultsCountUpShowTheNewMedalTheXpAndTheDoublerThenGoBackToTheMenu()
        {
            Scene();
            Shop(0);
            RecordingPopup.s_shown.Clear();
            EngineHost.RegisterScene(s_maps[1], () => { });
            Application.LoadLevel(s_maps[1]);
            ScoreTests.ScoreScene();
            s_root = new GameObject("Game").transform;
            s_root.gameObject.SetActive(false);
            W<LoadingSceneManager>(null, "Loading", "_slider", W<UISlider>(null, "Slider"), "_loadingText", W<UILabel>(null, "Percent"));
            TopBannerScreenEvents banner = W<TopBannerScreenEvents>(null, "TopBanner", "_xpBar", W<UIFilledSprite>(null, "XpBar"), "_gradeSprite", W<UISprite>(null, "Grade"),
                "_xpStats", W<UILabel>(null, "XpStats"), "_xpLevelThreshold", W<UILabel>(null, "XpThreshold"), "_xpWon", W<UILabel>(null, "XpWon"),
                "labelGrade", W<UILabel>(null, "LabelGrade"), "refAnchorForPopup", W<UIAnchor>(null, "Anchor"), "_LabelMoney", W<UILabel>(null, "Money"));
            Func<string, RecordingPopup> popup = name => W<RecordingPopup>(null, name);
            ResultPanelBFF results = W<ResultPanelBFF>(null, "Results", "_newMedalPopup", popup("NewMedal"), "_bernardLaGachettePopup", popup("Bernard"),
                "_dedeLaBraisePopup", popup("Dede"), "_raterPopup", popup("Rater"), "_levelUpPopups", new AbstractValbezoPopup[0], "_warGoodiesPopup", new AbstractValbezoPopup[0],
                "_betterScore", new GameObject("Better"), "countingTime", 0.5f, "_dollarBoxFree", W<UIPanel>(null, "DollarBox"), "_victoryAudioClip", new AudioClip());
            results.gameObject.AddComponent<AudioSource>();
            foreach (string medal in new[] { "serviceStarButton", "serviceCrossButton", "soldierMedalButton" })
            {
                EngineHost.SetField(results, medal, W<BoxCollider>(results, medal));
            }
            Row(results, null, new[] { "BunkerStatusCount", "EnemiesCount", "ScoreCount", "MoneyWon", "HighScoreCount", "TimeCount", "BunkerStatusGoal", "EnemiesGoal", "ScoreGoal" },
                new[] { "GoldBonus", "X2", "SpriteTitle", "ServiceCross", "ServiceCrossNo", "ServiceStar", "ServiceStarNo", "SoldierMedal", "SoldierMedalNo" });
            W<UILabel>(W<UIButton>(results, "ActionButton"), "Label");
            UIButton buy = W<UIButton>(results, "BuyButton");
            Row(buy, "-", new string[0], new string[0]);
            EngineHost.SetField(buy.GetComponentInChildren<SerializedPriceEntry>(true), "_shopEntryName", "CoinsDoubler");
            GameObject toMenu = Button(W<UIButton>(results, "NavigationButton"), results, "ToMenuClick");
            W<UIButton>(results, "ShareButton");
            s_root.gameObject.SetActive(true);

            // As the end of the mission fills it: a victory, a medal won just now.
            results.setWinState(true);
            results.BunkerStatusCount = 30;
            results.EnemiesCount = 40;
            results.ScoreCount = 1200;
            results.isHighScore = true;
            results.MoneyWon = 300;
            results.EnemiesGoal = 0;
            results.JustWonMedal(ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS, true);
            results.SetAlreadyWonMedal(ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS, true);
            Assert.True(results.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("T_CONTINUE", Text(results.transform.Find("ActionButton"), "Label"));
            results.StartMenuAnimation();
            Assert.False(toMenu.transform.parent.GetComponent<UIButton>().isEnabled);
            EngineHost.Run(1.2f, 0.1f);
            Assert.Equal("30", Text(results, "BunkerStatusCount"));
            Assert.Equal("40", Text(results, "EnemiesCount"));
            Assert.Equal(new[] { "NewMedal E_MEDAL_SERVICE_CROSS" }, RecordingPopup.s_shown);

            // OK on the medal: the score and the money roll, the XP bar runs, then the machine gun's
            // character, the rater, and the buttons.
            results.transform.parent.Find("NewMedal").GetComponent<RecordingPopup>().Ok();
            EngineHost.Run(3f, 0.1f);
            Assert.Equal("1200", Text(results, "ScoreCount"));
            Assert.True(GameObject.Find("Better").activeSelf);
            Assert.Equal("300", Text(results, "MoneyWon"));
            Assert.Equal(new[] { "NewMedal E_MEDAL_SERVICE_CROSS", "Bernard" }, RecordingPopup.s_shown);
            results.transform.parent.Find("Bernard").GetComponent<RecordingPopup>().Ok();
            Assert.Equal("Rater", RecordingPopup.s_shown[2]);
            Assert.True(toMenu.transform.parent.GetComponent<UIButton>().isEnabled);

            // Buying the coins doubler pays the bonus again.
            ((ShopItem)Valbezo.Shop.kShopData["CoinsDoubler"]).SetOwnedCount(1);
            Assert.Equal(300, Valbezo.Shop.Instance.Money);
            Assert.Equal("600", Text(results, "MoneyWon"));
            Assert.True(global::Utils.FindInChildren<UISprite>(results, "X2").enabled);

            EngineHost.RegisterScene(ValbezoGame.CurrentScene, () => { });
            EngineHost.Click(toMenu);
            EngineHost.Run(0.5f, 0.1f);
            Assert.True(MainMenuScreenBFF.fromMissions);
            Assert.Equal(ValbezoGame.CurrentScene, Application.loadedLevelName);
        }
    
        [Fact]
        public void OptionsApplyAndSaveTheVolumesQualityHudModeAndNotificationsAndTheCreditsRoll()
        {
            Scene();
            AudioSource music = W<AudioSource>(null, "Music");
            music.tag = Tags.AudioMusic;
            EngineHost.SetField(music.gameObject.AddComponent<MusicManager>(), "audioFiles", new[] { new AudioClip() });
            AudioManager sounds = W<AudioManager>(null, "Sounds", "_audioConfig", new List<AudioConfiguration>(), "audioSourcePool", W<Pool>(null, "Pool"));
            sounds.tag = Tags.AudioSources;
            UIPanel options = W<UIPanel>(null, "Options");
            object[] fields = { "MusicSlide", W<UISlider>(options, "Music"), "SoundSlide", W<UISlider>(options, "Sound"), "_QualitySlide", W<UISlider>(options, "Quality"),
                "HUDOrientControlText", W<UILabel>(options, "Hud"), "_QualityText", W<UILabel>(options, "QualityText"), "_plusMinusDelta", 0.25f,
                "_androidNotificationLabel", W<UILabel>(W<UIButton>(options, "Notify"), "NotifyLabel"), "_supportAndAboutButtonLabel", W<UILabel>(options, "About") };
            OptionsScreenEvents screen = W<OptionsScreenEvents>(options, "Screen", fields);
            GameObject[] buttons = Array.ConvertAll(new[] { "OnMusicMinusClick", "OnSoundOffClick", "OnQualityMinusClick", "onClickHudControl", "OnNotificationClick" }, f => Button(options, screen, f));
            CreditsMenu credits = W<CreditsMenu>(null, "Credits", "_creditsPanel", W<UIPanel>(null, "CreditsPanel", "clipRange", new Vector4(0f, 0f, 1300f, 400f)),
                "_fontSizeName", 20f, "_fontSizeTitle", 40f, "_movingTime", 10f);
            options.gameObject.SetActive(false);
            credits.gameObject.SetActive(false);
            s_root.gameObject.SetActive(true);
            UIPanel main = W<UIPanel>(null, "Main");
            ValbezoGame.graphicLevel = 3;
            NavigationManager.SetInitialScreen(main);
            NavigationManager.LaunchSwitchStatic(main, options, ETransitionType.Fade);
            EngineHost.Run(1f, 0.1f);

            Array.ForEach(buttons, EngineHost.Click);
            Assert.Equal(0.75f, music.volume);
            Assert.Equal(2, ValbezoGame.graphicLevel);
            Assert.Equal("T_QUALITY_2", Text(options, "QualityText"));
            Assert.Equal("T_HUD_LEFT", Text(options, "Hud"));
            Assert.Equal("T_OFF", Text(options, "NotifyLabel"));
            Assert.False(options.transform.Find("Notify").gameObject.activeSelf);
            options.gameObject.SetActive(false);
            ValbezoGame.LoadGame();
            Assert.Equal(0f, ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, "SoundVolume", 1f));
            Assert.Equal(0.75f, ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, "MusicVolume", 1f));
            EngineHost.Click(buttons[1]);

            // Credits: one row a line of the data file, rolling up from one panel height below.
            credits.gameObject.SetActive(true);
            EngineHost.Step(0.1f);
            Transform content = credits.transform.parent.Find("CreditsPanel/CreditsContent");
            Assert.Equal(8, content.childCount);
            Assert.Equal("Valbezo", content.GetChild(0).GetComponent<UILabel>().text);
            Assert.Equal(40f, content.GetChild(0).localScale.x);
            Assert.Equal(-300f, content.GetChild(3).localPosition.y);
            EngineHost.Run(1f, 0.1f);
            Assert.True(content.localPosition.y > -400f);
        }
    
        [Fact]
        public void FacebookLikesPayOnceWarGoodiesShowTheEarnedOnesAndARankPromotionIsShared()
        {
            Scene();
            Shop(0);
            Save("WarGoodies_" + StaticGameData.warGoodyCollections[0].Name, 2);
            UIPanel main = W<UIPanel>(null, "Main"), facebook = W<UIPanel>(null, "Facebook");
            RecordingPopup confirm = W<RecordingPopup>(null, "Confirm");
            FacebookMenu menu = W<FacebookMenu>(facebook, "FacebookMenu", "GivenBonusDollar", 500, "popupConfirm", confirm, "_likeDescription", W<UILabel>(facebook, "Desc"));
            foreach (string page in new[] { "_HOG", "_AMA", "_Valbezo" })
            {
                EngineHost.SetField(menu, page + "Like", W<UISprite>(menu, page + "Like"));
                EngineHost.SetField(menu, page + "LikeAmount", W<UILabel>(menu, page + "LikeAmount"));
                EngineHost.SetField(menu, page + "LikeAmountCoins", W<UISprite>(menu, page + "LikeAmountCoins"));
            }
            UIButton connectButton = W<UIButton>(facebook, "Connect");
            EngineHost.SetField(menu, "_connectButton", connectButton);
            W<UILabel>(connectButton, "ConnectLabel");
            GameObject connect = Button(connectButton, menu, "OnConnectClick");
            GameObject like = Button(facebook, menu, "OnValbezoLikeClick");
            W<WarGoodiesManager>(null, "WarGoodies");
            WarGoodiesPageBFF goodies = W<WarGoodiesPageBFF>(W<WarGoodiesMenuBFF>(null, "WarGoodiesMenu"), "Page");
            foreach (string item in new[] { "B", "A", "C" })
            {
                WarGoodyMenuItemBFF goody = W<WarGoodyMenuItemBFF>(goodies, item);
                W<UILabel>(goody, "Rank");
                W<UISprite>(goody, "Lock");
            }
            SharePromotionBFF promotion = W<SharePromotionBFF>(null, "Promotion", "_rankKeyLoc", "RANK_2");
            W<UILabel>(promotion, "Rank");
            GameObject share = Button(W<UIButton>(promotion, "Share"), promotion, "OnShareClick");
            facebook.gameObject.SetActive(false);
            promotion.gameObject.SetActive(false);
            s_root.gameObject.SetActive(true);
            NavigationManager.SetInitialScreen(main);
            NavigationManager.LaunchSwitchStatic(main, facebook, ETransitionType.Fade);
            EngineHost.Run(1f, 0.1f);

            // The player accepts the sign-in; liking a page pays its bonus once.
            Assert.Equal("T_FB_CONNECT", Text(connectButton, "ConnectLabel"));
            FB.IsLoggedIn = true;
            EngineHost.Click(connect);
            Assert.Equal("T_FB_LOGOUT", Text(connectButton, "ConnectLabel"));
            EngineHost.Click(like);
            Assert.StartsWith("https://www.facebook.com/", EngineHost.OpenedUrls[EngineHost.OpenedUrls.Count - 1]);
            menu.SendMessage("LikesConfirmation", true);
            menu.SendMessage("LikesConfirmation", true);
            Assert.Equal(500, Valbezo.Shop.Instance.Money);
            Assert.True(global::Utils.FindInChildren<UISprite>(menu, "_ValbezoLike").enabled);
            Assert.False(global::Utils.FindInChildren<UISprite>(menu, "_ValbezoLikeAmountCoins").enabled);
            Assert.True(global::Utils.FindInChildren<UISprite>(menu, "_HOGLikeAmountCoins").enabled);
            EngineHost.Click(connect);
            Assert.Equal("Confirm T_FB_LOGOUT_TITLE", RecordingPopup.s_shown[RecordingPopup.s_shown.Count - 1]);
            confirm.Ok();
            Assert.Equal("T_FB_CONNECT", Text(connectButton, "ConnectLabel"));
            Assert.False(FB.IsLoggedIn);

            // Two goodies of the collection earned: the first two by name are unlocked.
            Assert.Equal(new[] { false, false, true }, Array.ConvertAll(new[] { "A", "B", "C" }, item => goodies.transform.Find(item).GetComponentInChildren<UISprite>().enabled));
            Assert.True(goodies.transform.Find("A").GetComponentInChildren<UILabel>().enabled);

            FB.IsLoggedIn = true;
            promotion.gameObject.SetActive(true);
            Assert.Equal("RANK_2", Text(promotion, "Rank"));
            Assert.True(share.transform.parent.gameObject.activeSelf);
        }
    
        [Fact]
        public void ProfileOpensTheChosenLeaderboardAndTheStatsShowTheSavedTotals()
        {
            Scene();
            PlayerProfile.Instance.AddMissionTotals(125, 4000, 30, 250);
            PlayerProfile.Instance.AddMissionTotals(60, 1000, 12, 50);
            Save("Won_" + s_maps[0], true);
            UIPanel profile = W<UIPanel>(null, "Profile"), boards = W<UIPanel>(null, "Boards"), stats = W<UIPanel>(null, "Stats");
            LeaderboardsScreen leaderboards = boards.gameObject.AddComponent<LeaderboardsScreen>();
            GameObject rowPrefab = EngineHost.Prefab("Row");
            foreach (string label in new[] { "Rank", "Name", "Score" })
            {
                new GameObject(label).AddComponent<UILabel>().transform.parent = rowPrefab.transform;
            }
            EngineHost.SetField(leaderboards, "_Title", W<UILabel>(boards, "Title"));
            EngineHost.SetField(leaderboards, "_UIGrid", W<UIGrid>(boards, "Grid"));
            EngineHost.SetField(leaderboards, "_LeaderboardsMenuPrefab", rowPrefab);
            Valbezo.UserGameCenter.Instance.Initialize();
            ProfileScreenBFF screen = W<ProfileScreenBFF>(profile, "ProfileScreen", "_leaderboardsScreen", leaderboards, "_statsButton", new GameObject("StatsButton"),
                "_deactivateOnAndroid", new List<GameObject>(), "_deactivateOnAndroidKeyLoc", new List<string>());
            GameObject elite = Button(profile, screen, "OnOpenLeaderboardElite");
            string[] totals = { "_totalTimePlayed", "_totalScore", "_totalSoldiersKilled", "_dollarWon", "_progression" };
            TotalStatsBFF total = W<TotalStatsBFF>(stats, "Totals");
            Array.ForEach(totals, label => EngineHost.SetField(total, label, W<UILabel>(total, label)));
            boards.gameObject.SetActive(false);
            stats.gameObject.SetActive(false);
            s_root.gameObject.SetActive(true);
            NavigationManager.SetInitialScreen(profile);

            EngineHost.Click(elite);
            EngineHost.Run(1f, 0.1f);
            Assert.Same(boards, NavigationManager.CurrentScreen);
            Assert.Equal("T_LEADERBOARD_ELITE", Text(boards, "Title"));
            // The first page of the board, 20 players from rank 1.
            Transform grid = boards.transform.Find("Grid");
            Assert.Equal(20, grid.childCount);
            Assert.Equal("1", grid.GetChild(0).GetComponentInChildren<UILabel>().text);

            stats.gameObject.SetActive(true);
            EngineHost.Step(0.1f);
            Assert.Equal(new[] { new TextCounter.TimeFormatter().Format(185), "5000", "42", "300", (100 / StaticGameData.mapInfos.Length) + "%" },
                Array.ConvertAll(totals, label => Text(total, label)));
        }
    }
}
