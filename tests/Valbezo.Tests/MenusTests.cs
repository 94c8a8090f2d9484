/*
 * End-to-end menu tests built from hand-made object trees. Scene resets the host and save, makes a
 * fresh inactive root with the navigation, mission and gift singletons, clears both shop
 * singletons and points the shop at an empty temp folder. Kid, W, Wire, Kids and Row create named
 * children and inject private fields, and Button adds a UIButtonMessage that sends a named message
 * to a target. Tests then click through screens and read results by child name with Text and
 * Shown. RecordingPopup stands in for game popups, and Dispose restores static state after each
 * test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Valbezo.Game;
using Xunit;

namespace Valbezo.Tests;

// A popup that keeps what it was shown with; OK calls its target back like the game's popups.
public class RecordingPopup : AbstractValbezoPopup
{
    /// <summary>
    /// Static, so it is shared by every popup and every test; the results test clears it before
    /// use.
    /// </summary>
    public static List<string> s_shown = new List<string>();

    public override void ShowPopup(object[] args)
    {
        // Logs the object's name plus its first argument, for example "NewMedal
        // E_MEDAL_SERVICE_CROSS", or the name alone when there are no arguments.
        s_shown.Add(name + (args != null && args.Length > 0 ? " " + args[0] : ""));
    }

    public void Ok()
    {
        // This reads the inherited args member, not a parameter. With at least four entries, the
        // third is cast to a GameObject and the fourth to the message name sent to it; other types
        // there make the casts throw.
        if (args != null && args.Length > 3)
        {
            ((GameObject)args[2]).SendMessage((string)args[3]);
        }
        OnFinish();
    }
}

public class MenusTests : IDisposable
{
    /// <summary>
    /// xUnit calls this after each test because the class is IDisposable. It undoes the static FB
    /// fields, notifications and settings that tests change.
    /// </summary>
    public void Dispose()
    {
        NotificationsManager.Clear();
        FB.IsLoggedIn = false;
        FB.UserName = "";
        FB.LikedPages.Clear();
        // A fresh run's settings: the quality chosen in the options stays out of the next test.
        EngineHost.Reset();
        ValbezoGame.LoadGame();
    }

    static Transform s_root;
    /// <summary>
    /// Names of the first three map infos; the [..3] range throws if fewer than three maps exist.
    /// </summary>
    static readonly string[] s_maps = Array.ConvertAll(StaticGameData.mapInfos, map => map.mapName)[..3];

    // A child of parent (or of the scene root) with its fields.
    static Component Kid(Component parent, string name, Type type, params object[] fields)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent != null ? parent.transform : s_root;
        Component kid = go.AddComponent(type);
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(kid, (string)fields[i], fields[i + 1]);
        }
        return kid;
    }

    static T W<T>(Component parent, string name, params object[] fields) where T : Component
    {
        return (T)Kid(parent, name, typeof(T), fields);
    }

    static T Wire<T>(T component, params string[] fields) where T : Component
    {
        foreach (string field in fields)
        {
            // Looks up each named field's type, private fields included. A private field declared
            // only on a base class is not found, and .FieldType then throws.
            Type type = component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FieldType;
            // A GameObject field gets a child carrying a UISprite, and the GameObject itself is
            // stored. The child is named after the field, which is how tests find it later, for
            // example "_titleLabel".
            Component kid = Kid(component, field, type == typeof(GameObject) ? typeof(UISprite) : type);
            EngineHost.SetField(component, field, type == typeof(GameObject) ? kid.gameObject : kid);
        }
        return component;
    }

    static void Kids<T>(Component parent, params string[] names)
    {
        // Adds one child per name with component T; T must be a Component type for AddComponent to
        // accept it.
        Array.ForEach(names, name => Kid(parent, name, typeof(T)));
    }

    static GameObject Button(Component parent, Component target, string function)
    {
        // The button object is named after the function, and clicking it sends that function name
        // to the target's GameObject.
        return W<UIButtonMessage>(parent, function, "target", target.gameObject, "functionName", function).gameObject;
    }

    /// <summary>
    /// Writes into the gameplay dictionary handed out by the loaded settings. Tests use it to set
    /// up progress such as wins, scores, medals and goodies before the menus open.
    /// </summary>
    static void Save(string key, object value)
    {
        Dictionary<string, object> gameplay;
        ValbezoGame._Settings.GetEnvironnementDict(EEnvDict.E_ENV_DICT_GAMEPLAY, out gameplay);
        gameplay[key] = value;
    }

    static void Scene(int money = 0)
    {
        EngineHost.Reset();
        ValbezoGame.LoadGame();
        MainMenuScreenBFF.fromMissions = false;
        s_root = new GameObject("Menus").transform;
        // The root stays inactive until Open or the test activates it, so every injected field is
        // in place before the menus wake.
        s_root.gameObject.SetActive(false);
        Kids<NavigationManager>(null, "Navigation");
        Kids<MissionVariables>(null, "MissionVariables");
        Kids<GiftItemManager>(null, "GiftItemManager");
        foreach (Type type in new[] { typeof(Shop), typeof(PrivateShopInternalFacade) })
        {
            // Sets the private static _instance of both types to null before Shop.Instance is used
            // below.
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        // The file URI of a new empty temp folder, ending in a slash.
        Shop.ServerUrl = new Uri(System.IO.Directory.CreateTempSubdirectory("valbezo-menus").FullName).AbsoluteUri + "/";
        // The money defaults to 0; the armory test passes 10000, and its asserts count down from
        // that.
        Shop.Instance.AddMoney(money);
    }

    static void Open(UIPanel from, UIPanel to)
    {
        s_root.gameObject.SetActive(true);
        NavigationManager.SetInitialScreen(from);
        NavigationManager.LaunchSwitchStatic(from, to, ETransitionType.Fade);
        // One second in 0.1 s steps lets the fade finish before the caller's asserts.
        EngineHost.Run(1f, 0.1f);
    }

    static void Hide(params Component[] screens)
    {
        Array.ForEach(screens, screen => screen.gameObject.SetActive(false));
    }

    // A row: its labels, sprites, and with a function a price entry and an action button.
    static void Row(Component row, string function, string[] labels, params string[] sprites)
    {
        // With a function, the row also gets a price entry with its named labels, buy button and
        // dollar sprite, plus an ActionButton whose only child is a message button aimed at the
        // row.
        if (function != null)
        {
            Component price = W<SerializedPriceEntry>(row, "Price");
            Kids<UILabel>(price, "NormalPrice", "PromotedOldPrice", "PromotedNewPrice", "PromoLabel", "OwnedCount", "NormalPriceContainer",
                "PromotedPriceContainer", "PromotedBadge", "PartiallyOwnedBadge");
            Kids<UIButton>(price, "BuyButton");
            Kids<UISprite>(price, "DollarsSprite");
            Button(W<UIButton>(row, "ActionButton"), row, function);
        }
        Kids<UILabel>(row, labels);
        Kids<UISprite>(row, sprites);
    }

    static string Text(Component row, string name)
    {
        return global::Utils.FindInChildren<UILabel>(row, name).text;
    }

    static bool Shown(Component row, string name)
    {
        // Reads UIWidget.enabled rather than the object's active state, so it reports widgets the
        // menus switch off while their objects stay active.
        return global::Utils.FindInChildren<UIWidget>(row, name).enabled;
    }

    static GameObject Action(Component row)
    {
        // The first child of ActionButton is the message button Row creates, so this fails for
        // rows built with a null function.
        return row.transform.Find("ActionButton").GetChild(0).gameObject;
    }

    static TutoMenuManagerBFF TutoMenu()
    {
        TutoMenuManagerBFF tuto = W<TutoMenuManagerBFF>(null, "TutoMenu");
        // Every private field whose name starts with _panelTuto gets a list with one UIPanel child
        // named after the field, so tests check tutorial steps by name, for example
        // "_panelTutoMap".
        foreach (FieldInfo list in Array.FindAll(tuto.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic), f => f.Name.StartsWith("_panelTuto")))
        {
            list.SetValue(tuto, new List<UIPanel> { W<UIPanel>(tuto, list.Name) });
        }
        return tuto;
    }

    /// <summary>
    /// The saves mark the first map as won with score 1234 and the service star, so the tiles,
    /// briefing labels and medal sprites have known expected values. The registered mission scene
    /// only sets a flag when it loads.
    /// </summary>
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
        Wire(W<LoadingSceneManager>(null, "Loading"), "_slider", "_loadingText");
        UIPanel main = W<UIPanel>(null, "Main"), map = W<UIPanel>(null, "Map"), brief = W<UIPanel>(null, "Brief");
        SocialBarBFF social = Wire(W<SocialBarBFF>(main, "Social"), "optionsButton", "facebookButton", "gmgButton", "pocketChangeButton");
        MainMenuScreenBFF mainMenu = Wire(W<MainMenuScreenBFF>(main, "MainMenu", "mapPanel", map, "socialBar", social), "windowsXboxPanel",
            "_unlockAllMissions", "_unlockAllWeapons", "_enableTuto", "achievementsBtn", "leaderboardsBtn", "panelGooglePlus",
            "panelGooglePlusAchievementsLabel", "panelGooglePlusLeaderboradsLabel");
        BriefPanelBFF briefing = Wire(W<BriefPanelBFF>(brief, "Briefing"), "playButton", "_armorTutoArrow", "surrenderButton", "continueButton",
            "easyButton", "hardButton", "mapTitle", "highScoreCount", "missionTitle", "missionGoal", "missionDesc");
        Kids<UISlicedSprite>(briefing, "ServiceCross", "ServiceCrossNo", "ServiceStar", "ServiceStarNo", "SoldierMedal", "SoldierMedalNo");
        UIPanel europe = W<UIPanel>(map, "Europe");
        UIMapTileBFF[] tiles = Array.ConvertAll(s_maps, level => W<UIMapTileBFF>(europe, level, "LevelName", level));
        Array.ForEach(tiles, tile => tile.tweenTarget = W<UISprite>(tile, "Sprite").gameObject);
        TutoMenuManagerBFF tuto = TutoMenu();
        MapMenuScreenBFF mapMenu = Wire(W<MapMenuScreenBFF>(map, "MapMenu", "MainMenuPanel", main, "briefingScreen", brief, "_europeMap", europe,
            "socialBar", social, "_tutoMenuManager", tuto), "StartPanel", "dailyGift", "_russianMap");
        UIPanel splash = W<UIPanel>(null, "Splash"), armory = W<UIPanel>(null, "Armory"), upgrades = W<UIPanel>(null, "Upgrades");
        EngineHost.SetField(splash.gameObject.AddComponent<SplashPanelBFF>(), "_GoDirectlyToThatPanel", main);
        GameObject tap = W<UINavigation>(splash, "Tap", "_destination", main).gameObject;
        W<WeaponPanelBFF>(armory, "Weapons", "_tutoMenuManager", tuto);
        W<UpgradeScreenBFF>(upgrades, "Upgrade");
        Hide(map, brief, main, armory, upgrades);
        // The private static splash flag is reset to false, and the test then expects the splash
        // to be the current screen after the first step.
        typeof(SplashPanelBFF).GetField("_bSplashScreenDisplayed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Ads.Instance.InitAllAds();
        s_root.gameObject.SetActive(true);
        EngineHost.Step(0.1f);
        Assert.Same(splash, NavigationManager.CurrentScreen);
        Assert.True(UnityEngine.Object.FindObjectOfType<FakeAdsManager>()._driver._bShowInterstitial);
        EngineHost.Click(tap);
        EngineHost.Run(1f, 0.1f);
        Assert.Same(main, NavigationManager.CurrentScreen);
        // Reactivating the splash after leaving it is expected to switch it straight back off,
        // leaving main current.
        splash.gameObject.SetActive(true);
        Assert.False(splash.gameObject.activeSelf);
        Assert.Same(main, NavigationManager.CurrentScreen);
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        // Console output is captured during the click and restored before the assert, which
        // requires that the click wrote nothing.
        Console.SetOut(log);
        EngineHost.Click(Button(main, social, "OnGetMoreGameClick"));
        Console.SetOut(console);
        Assert.Empty(log.ToString());
        EngineHost.Click(Button(main, mainMenu, "OnUnlockAllWeaponsClick"));
        Assert.Equal(1, ((ShopItem)Shop.kShopData["machinegun"]).OwnedCount);
        UserGameCenter.Instance.Initialize();
        EngineHost.Click(Button(main, mainMenu, "onGoogleLoginClick"));
        Assert.True(mainMenu.transform.Find("achievementsBtn").gameObject.activeSelf);

        EngineHost.Click(Button(main, mainMenu, "GoToMapOrGame"));
        EngineHost.Run(1f, 0.1f);
        Assert.Same(map, NavigationManager.CurrentScreen);
        Assert.True(tuto.transform.Find("_panelTutoMap").gameObject.activeSelf);
        // The first map is won, so it is Finished. The second is the current pick, and the third
        // is Closed.
        Assert.Equal(new[] { UIMapTileBFF.EMapTileState.Finished, UIMapTileBFF.EMapTileState.CurrentSelected, UIMapTileBFF.EMapTileState.Closed },
            Array.ConvertAll(tiles, tile => tile.CurrentState));
        // Clicking the closed tile leaves nextMap on the second map; clicking the won tile selects
        // the first.
        EngineHost.Click(tiles[2].gameObject);
        Assert.Equal(s_maps[1], MissionVariables.Instance.nextMap);
        EngineHost.Click(tiles[0].gameObject);
        Assert.Equal(s_maps[0], MissionVariables.Instance.nextMap);

        GameObject start = Button(map, mapMenu, "onStartGame");
        EngineHost.Click(start);
        EngineHost.Run(1f, 0.1f);
        Assert.Same(brief, NavigationManager.CurrentScreen);
        Assert.True(tuto.transform.Find("_panelTutoBrief").gameObject.activeSelf);
        // The saved high score appears as text. The saved star shows its earned sprite, while the
        // cross, not earned, shows its "No" sprite.
        Assert.Equal("1234", briefing.highScoreCount.text);
        Assert.True(Shown(briefing, "ServiceStar") && Shown(briefing, "ServiceCrossNo"));

        // Back on the map the tutorial points to the armory; back from an upgrade it ends, saved.
        EngineHost.Click(Button(brief, briefing, "OnBackClick"));
        // A 1 s run lets the back transition finish before the tutorial panel is checked.
        EngineHost.Run(1f, 0.1f);
        Assert.True(tuto.transform.Find("_panelTutoMapToWeapon").gameObject.activeSelf);
        Open(map, armory);
        Open(armory, upgrades);
        ((ShopItem)Shop.kShopData[UpgradeScreenItemBFF.UpgradeShopName(AbstractWeapon.EWeapon.E_SIMPLERIFLE, AbstractWeapon.EUpgradeType.E_AUTO_FIRE)]).SetOwnedCount(1);
        // The rifle's auto-fire upgrade is owned before returning to the map. The last tutorial
        // panel is then expected off, and reloading the save proves MenuTutoDone was stored.
        Open(upgrades, map);
        Assert.False(tuto.transform.Find("_panelTutoBackToMapFromUpgrade").gameObject.activeSelf);
        ValbezoGame.LoadGame();
        Assert.True(TutoMenuManagerBFF.MenuTutoDone);
        EngineHost.Click(tiles[0].gameObject);
        EngineHost.Click(start);
        EngineHost.Run(1f, 0.1f);
        Assert.False(tuto.transform.Find("_panelTutoBrief").gameObject.activeSelf);
        // Choosing hard sets the next mission, and starting loads the registered mission scene,
        // which flips missionLoaded.
        EngineHost.Click(Button(brief, briefing, "OnHardClick"));
        Assert.Equal(WaveManager.EMission.E_MISSION_HARD, MissionVariables.Instance.nextMission);
        EngineHost.Click(Button(brief, briefing, "onStartGame"));
        EngineHost.Run(1f, 0.1f);
        Assert.True(missionLoaded);
    }

    /// <summary>
    /// Starts with 10000 money. Four upgrade rows, two weapon rows and one crate row are built with
    /// their locked sub-rows, and the watch-video panel is hidden so its reappearance can be
    /// checked.
    /// </summary>
    [Fact]
    public void ArmoryBuysEquipsAndUpgradesWeaponsAndTheAirSupportShopSellsCrates()
    {
        Scene(10000);
        UIPanel map = W<UIPanel>(null, "Map"), armory = W<UIPanel>(null, "Armory"), upgrades = W<UIPanel>(null, "Upgrades"), air = W<UIPanel>(null, "Air");
        UpgradeScreenBFF upgradeScreen = Wire(upgrades.gameObject.AddComponent<UpgradeScreenBFF>(), "_titleLabel");
        UpgradeScreenItemBFF[] upgradeRows = new UpgradeScreenItemBFF[4];
        for (int i = 0; i < 4; i++)
        {
            UpgradeScreenItemBFF row = upgradeRows[i] = Wire(W<UpgradeScreenItemBFF>(upgradeScreen, "Upgrade" + i), "_buttonLabel", "_pricePanel");
            Row(row, "ActionButtonClick", new[] { "Title", "Desc" }, "Star", "UpgradeSprite", "Background");
            Kids<UIPanel>(row, "Unlocked");
            Row(W<UpgradeItemLockedBFF>(row, "Locked"), null, new[] { "Collection", "RemainingInCollection", "UnlockAt", "RemainingItem" });
        }
        WeaponPanelBFF panel = W<WeaponPanelBFF>(armory, "Weapons", "upgradePanel", upgradeScreen, "_tutoMenuManager", TutoMenu());
        WeaponItemBFF[] weapons = Array.ConvertAll(new[] { AbstractWeapon.EWeapon.E_MACHINEGUN, AbstractWeapon.EWeapon.E_GRENADE },
            weapon => W<WeaponItemBFF>(panel, weapon.ToString(), "eWeapon", weapon, "parentPanel", armory));
        foreach (WeaponItemBFF row in weapons)
        {
            Row(row, "ActionButtonClick", new[] { "Title", "BuyButtonLabel" }, "WeaponSprite", "Background", "CheckBox");
            Row(W<WeaponItemLockedBFF>(row, "Locked"), null, new[] { "RankLabel", "RemainingRankNumberLabel" });
            Row(W<WeaponItemStarButtonBFF>(row, "Stars"), null, new string[0], "Star1", "Star2", "Star3", "Empty1", "Empty2", "Empty3");
        }
        AirSupportItemBFF crate = Wire(W<AirSupportItemBFF>(Wire(W<AirSupportPanelBFF>(air, "AirSupport"), "_watchVideoPanel"), "Supplies", "airSupportName", StaticGameData.airSupportSupplies),
            "_labelNormalPrice", "_spriteDollar");
        Row(crate, "ActionButtonClick", new[] { "BuyLabel" }, "Crate");
        Row(W<WeaponItemLockedBFF>(crate, "Locked"), null, new[] { "RankLabel", "RemainingRankNumberLabel" });
        Hide(armory, upgrades, air, air.transform.Find("AirSupport/_watchVideoPanel"));
        Ads.Instance.InitAllAds();
        Open(map, armory);

        // The grenade waits for rank 2; the machine gun is bought, equipped, then upgraded.
        Assert.Equal(new[] { "T_BUY", "T_LOCKED" }, Array.ConvertAll(weapons, row => Text(row, "BuyButtonLabel")));
        Assert.Equal("2", Text(weapons[1], "RemainingRankNumberLabel"));
        Assert.Equal("T_RANK_3", Text(weapons[1], "RankLabel"));
        EngineHost.Click(Action(weapons[0]));
        EngineHost.Click(Action(weapons[0]));
        Assert.Equal(AbstractWeapon.EWeapon.E_MACHINEGUN, MissionVariables.EquippedLongPressWeapon);
        Assert.True(Shown(weapons[0], "CheckBox"));
        // A third click on the same action is expected to open the upgrade screen for that weapon.
        EngineHost.Click(Action(weapons[0]));
        EngineHost.Run(1f, 0.1f);
        Assert.Same(upgrades, NavigationManager.CurrentScreen);
        Assert.Equal("machinegun", Text(upgrades, "_titleLabel"));
        // Forcing a grenade upgrade into row 0's locked view checks its unlock label, and the
        // fourth row is expected inactive.
        upgradeRows[0].GetComponentInChildren<UpgradeItemLockedBFF>(true).SetShopItem((ShopItem)Shop.kShopData["grenade.E_RANGE_IMPROVED"]);
        Assert.Equal("T_RANK_3", Text(upgradeRows[0], "UnlockAt"));
        Assert.False(upgradeRows[3].gameObject.activeSelf);
        EngineHost.Click(Action(upgradeRows[0]));
        // After the machine gun purchase and the first upgrade, 10000 has gone down to 8000.
        Assert.Equal(8000, Shop.Instance.Money);
        Assert.Equal("T_UPGRADED", Text(upgradeRows[0], "_buttonLabel"));

        NavigationManager.LaunchSwitchStatic(upgrades, air, ETransitionType.Fade);
        EngineHost.Run(1f, 0.1f);
        Assert.Equal("250", Text(air, "_labelNormalPrice"));
        Assert.True(air.transform.Find("AirSupport/_watchVideoPanel").gameObject.activeSelf);
        EngineHost.Click(Action(crate));
        // The crate's displayed price of 250 is taken from the 8000 left earlier, leaving 7750 and
        // one owned crate.
        Assert.Equal(7750, Shop.Instance.Money);
        Assert.Equal(1, ((ShopItem)Shop.kShopData[StaticGameData.airSupportSupplies]).OwnedCount);
    }

    /// <summary>
    /// The results panel runs under a second root named "Game", so later W calls with a null parent
    /// attach there. Each popup field is a RecordingPopup, so the shown order can be asserted.
    /// </summary>
    [Fact]
    public void ResultsCountUpShowTheNewMedalTheXpAndTheDoublerThenGoBackToTheMenu()
    {
        Scene();
        RecordingPopup.s_shown.Clear();
        EngineHost.RegisterScene(s_maps[1], () => { });
        Application.LoadLevel(s_maps[1]);
        // Borrows the score scene setup from the score tests before the results panel is built.
        ScoreTests.ScoreScene();
        s_root = new GameObject("Game").transform;
        s_root.gameObject.SetActive(false);
        Wire(W<LoadingSceneManager>(null, "Loading"), "_slider", "_loadingText");
        Wire(W<TopBannerScreenEvents>(null, "TopBanner"), "_xpBar", "_gradeSprite", "_xpStats", "_xpLevelThreshold", "_xpWon", "labelGrade", "refAnchorForPopup", "_LabelMoney", "_profileName");
        Func<string, RecordingPopup> popup = name => W<RecordingPopup>(null, name);
        ResultPanelBFF results = W<ResultPanelBFF>(null, "Results", "_newMedalPopup", popup("NewMedal"), "_bernardLaGachettePopup", popup("Bernard"),
            "_dedeLaBraisePopup", popup("Dede"), "_raterPopup", popup("Rater"), "_levelUpPopups", new AbstractValbezoPopup[0], "_warGoodiesPopup", new AbstractValbezoPopup[0],
            "_freeAirSupportGiftPopup", popup("Gift"), "countingTime", 0.5f, "_victoryAudioClip", new AudioClip());
        Wire(results, "_betterScore", "_dollarBoxFree", "serviceStarButton", "serviceCrossButton", "soldierMedalButton");
        results.gameObject.AddComponent<AudioSource>();
        Row(results, null, new[] { "BunkerStatusCount", "EnemiesCount", "ScoreCount", "MoneyWon" },
            "GoldBonus", "X2", "SpriteTitle");
        Kids<UILabel>(W<UIButton>(results, "ActionButton"), "Label");
        UIButton buy = W<UIButton>(results, "BuyButton");
        // The "-" function only makes Row add the price entry; this action button is never
        // clicked.
        Row(buy, "-", new string[0]);
        EngineHost.SetField(buy.GetComponentInChildren<SerializedPriceEntry>(true), "_shopEntryName", "CoinsDoubler");
        GameObject toMenu = Button(W<UIButton>(results, "NavigationButton"), results, "ToMenuClick");
        Kids<UIButton>(results, "ShareButton");
        s_root.gameObject.SetActive(true);

        results.setWinState(true);
        results.EnemiesCount = 40;
        results.MoneyWon = 300;
        results.JustWonMedal(ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS, true);
        results.SetAirSupportGiven(true, AirSupportManager.EDropType.AIR_SUPPORT_AMMO);
        results.StartMenuAnimation();
        // With countingTime at 0.5, 1.2 s is expected to finish the count-up to 40 enemies.
        EngineHost.Run(1.2f, 0.1f);
        Assert.Equal("40", Text(results, "EnemiesCount"));

        // After the medal: the XP bar, the first win's air support, the machine gun's character, the rater, the buttons.
        s_root.Find("NewMedal").GetComponent<RecordingPopup>().Ok();
        // Each Ok lets the sequence continue. The expected order is medal, air-support gift, then
        // the weapon character; the rater follows the next Ok.
        EngineHost.Run(3f, 0.1f);
        s_root.Find("Gift").GetComponent<RecordingPopup>().Ok();
        Assert.Equal(new[] { "NewMedal E_MEDAL_SERVICE_CROSS", "Gift AIR_SUPPORT_AMMO", "Bernard" }, RecordingPopup.s_shown);
        s_root.Find("Bernard").GetComponent<RecordingPopup>().Ok();
        Assert.Equal("Rater", RecordingPopup.s_shown[3]);
        Assert.True(toMenu.transform.parent.GetComponent<UIButton>().isEnabled);

        ((ShopItem)Shop.kShopData["CoinsDoubler"]).SetOwnedCount(1);
        // Owning one doubler makes the 300 won read 600.
        Assert.Equal("600", Text(results, "MoneyWon"));

        FB.IsLoggedIn = true;
        FB.UserName = "Ann";
        TopBannerScreenEvents.CheckName(true);
        Assert.Equal("Ann", Text(s_root, "_profileName"));

        // The current scene is registered so the menu button's load has a scene to load.
        EngineHost.RegisterScene(ValbezoGame.CurrentScene, () => { });
        EngineHost.Click(toMenu);
        EngineHost.Run(0.5f, 0.1f);
        Assert.True(MainMenuScreenBFF.fromMissions);
        Assert.Equal(ValbezoGame.CurrentScene, Application.loadedLevelName);
    }

    /// <summary>
    /// Builds music and sound managers, the options screen with a 0.25 step, and five buttons
    /// clicked in order: music down, sound off, quality down, HUD mode, notifications. Quality
    /// starts at 3.
    /// </summary>
    [Fact]
    public void OptionsApplyAndSaveTheVolumesQualityHudModeAndNotificationsAndTheCreditsRoll()
    {
        Scene();
        AudioSource music = W<AudioSource>(null, "Music");
        music.tag = Tags.AudioMusic;
        EngineHost.SetField(music.gameObject.AddComponent<MusicManager>(), "audioFiles", new[] { new AudioClip() });
        W<AudioManager>(null, "Sounds", "_audioConfig", new List<AudioConfiguration>(), "audioSourcePool", W<Pool>(null, "Pool")).tag = Tags.AudioSources;
        UIPanel options = W<UIPanel>(null, "Options");
        OptionsScreenEvents screen = Wire(W<OptionsScreenEvents>(options, "Screen", "_plusMinusDelta", 0.25f), "MusicSlide", "SoundSlide", "_QualitySlide",
            "HUDOrientControlText", "_QualityText", "_supportAndAboutButtonLabel");
        EngineHost.SetField(screen, "_androidNotificationLabel", W<UILabel>(W<UIButton>(options, "Notify"), "NotifyLabel"));
        GameObject[] buttons = Array.ConvertAll(new[] { "OnMusicMinusClick", "OnSoundOffClick", "OnQualityMinusClick", "onClickHudControl", "OnNotificationClick" }, f => Button(options, screen, f));
        CreditsMenu credits = W<CreditsMenu>(null, "Credits", "_creditsPanel", W<UIPanel>(null, "CreditsPanel", "clipRange", new Vector4(0f, 0f, 1300f, 400f)),
            "_fontSizeName", 20f, "_fontSizeTitle", 40f, "_movingTime", 10f);
        Hide(options, credits);
        ValbezoGame.graphicLevel = 3;
        Open(W<UIPanel>(null, "Main"), options);

        Array.ForEach(buttons, EngineHost.Click);
        // One step of 0.25 gives 0.75, consistent with a start at full volume. Quality goes from 3
        // to 2, where fog is expected on and water off.
        Assert.Equal(0.75f, music.volume);
        Assert.Equal(2, ValbezoGame.graphicLevel);
        Assert.True(GraphConfigManagementBFF.IsEnabled(GraphConfigManagementBFF.BFFGraphElement.Fog));
        Assert.False(GraphConfigManagementBFF.IsEnabled(GraphConfigManagementBFF.BFFGraphElement.Water));
        Assert.Equal("T_QUALITY_2", Text(options, "_QualityText"));
        Assert.Equal("T_OFF", Text(options, "NotifyLabel"));
        Hide(options);
        ValbezoGame.LoadGame();
        // The default of 1 would come back for a missing key, so reading 0 after reloading proves
        // the sound volume was saved.
        Assert.Equal(0f, ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, "SoundVolume", 1f));
        // The next level load or start keeps the chosen quality.
        GraphConfigManagementBFF.GetConfigFromPlatform();
        // Reading the platform config again must keep the saved level of 2.
        Assert.Equal(2, ValbezoGame.graphicLevel);

        // Credits: one row a line of the data file, rolling up.
        credits.gameObject.SetActive(true);
        // The credits need one step to build their content. Eight rows are expected, and after 1 s
        // of the 10 s roll the content has moved above −400.
        EngineHost.Step(0.1f);
        Transform content = GameObject.Find("CreditsContent").transform;
        Assert.Equal(8, content.childCount);
        EngineHost.Run(1f, 0.1f);
        Assert.True(content.localPosition.y > -400f);
    }

    /// <summary>
    /// Two goodies of the first collection are saved, and the menu pays 500 per bonus. The goody
    /// items are created as B, A, C, but they are read back by name.
    /// </summary>
    [Fact]
    public void FacebookLikesPayOnceWarGoodiesShowTheEarnedOnesAndARankPromotionIsShared()
    {
        Scene();
        Save("WarGoodies_" + StaticGameData.warGoodyCollections[0].Name, 2);
        UIPanel facebook = W<UIPanel>(null, "Facebook");
        RecordingPopup confirm = W<RecordingPopup>(null, "Confirm");
        FacebookMenu menu = Wire(W<FacebookMenu>(facebook, "FacebookMenu", "GivenBonusDollar", 500, "popupConfirm", confirm), "_likeDescription", "_connectButton",
            "_HOGLike", "_HOGLikeAmount", "_HOGLikeAmountCoins", "_AMALike", "_AMALikeAmount", "_AMALikeAmountCoins", "_ValbezoLike", "_ValbezoLikeAmount", "_ValbezoLikeAmountCoins");
        Kids<UILabel>(menu.transform.Find("_connectButton"), "ConnectLabel");
        W<WarGoodiesManager>(null, "WarGoodies");
        WarGoodiesPageBFF goodies = W<WarGoodiesPageBFF>(W<WarGoodiesMenuBFF>(null, "WarGoodiesMenu"), "Page");
        foreach (string item in new[] { "B", "A", "C" })
        {
            WarGoodyMenuItemBFF goody = W<WarGoodyMenuItemBFF>(goodies, item);
            Kids<UILabel>(goody, "Rank");
            Kids<UISprite>(goody, "Lock");
        }
        SharePromotionBFF promotion = W<SharePromotionBFF>(null, "Promotion", "_rankKeyLoc", "RANK_2");
        Kids<UILabel>(promotion, "Rank");
        GameObject share = Button(W<UIButton>(promotion, "Share"), promotion, "OnShareClick");
        Hide(facebook, promotion);
        Open(W<UIPanel>(null, "Main"), facebook);

        // The player accepts the sign-in; liking a page pays its bonus once.
        GameObject connect = Button(menu, menu, "OnConnectClick");
        // The login flag is set before the connect click, which is then expected to show the
        // logout label.
        FB.IsLoggedIn = true;
        EngineHost.Click(connect);
        Assert.Equal("T_FB_LOGOUT", Text(menu, "ConnectLabel"));
        FB.LikedPages.Add("YOUR_FACEBOOK_PAGE_ID_1");
        // Each like click is followed by OnApplicationPause(false). Two clicks on one like plus
        // one on another are expected to pay 500 only once in total.
        foreach (string like in new[] { "OnValbezoLikeClick", "OnValbezoLikeClick", "OnAMALikeClick" })
        {
            EngineHost.Click(Button(menu, menu, like));
            menu.SendMessage("OnApplicationPause", false);
        }
        Assert.Equal(500, Shop.Instance.Money);
        Assert.Equal(new[] { true, false, true }, new[] { Shown(menu, "_ValbezoLike"), Shown(menu, "_ValbezoLikeAmountCoins"), Shown(menu, "_HOGLikeAmountCoins") });
        EngineHost.Click(connect);
        // While logged in, connect shows the confirm popup; its Ok is expected to bring back the
        // connect label.
        confirm.Ok();
        Assert.Equal("T_FB_CONNECT", Text(menu, "ConnectLabel"));

        // With two goodies earned, A and B are expected unlocked and C locked.
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(new[] { "A", "B", "C" }, item => Shown(goodies.transform.Find(item), "Lock")));

        FB.IsLoggedIn = true;
        // Activating the promotion while logged in shows its rank key and the share button.
        promotion.gameObject.SetActive(true);
        Assert.Equal("RANK_2", Text(promotion, "Rank"));
        Assert.True(share.transform.parent.gameObject.activeSelf);
    }

    /// <summary>
    /// Two mission totals are added, giving 185 time, 5000 score, 42 soldiers and 300 dollars. One
    /// map is saved as won, so progression reads 100 divided by the map count in integer division,
    /// for example 10% with ten maps.
    /// </summary>
    [Fact]
    public void ProfileOpensTheChosenLeaderboardAndTheStatsShowTheSavedTotals()
    {
        Scene();
        PlayerProfile.Instance.AddMissionTotals(125, 4000, 30, 250);
        PlayerProfile.Instance.AddMissionTotals(60, 1000, 12, 50);
        Save("Won_" + s_maps[0], true);
        UIPanel profile = W<UIPanel>(null, "Profile"), boards = W<UIPanel>(null, "Boards"), stats = W<UIPanel>(null, "Stats");
        GameObject rowPrefab = EngineHost.Prefab("Row");
        Array.ForEach(new[] { "Rank", "Name", "Score" }, label => new GameObject(label).AddComponent<UILabel>().transform.parent = rowPrefab.transform);
        LeaderboardsScreen leaderboards = Wire(boards.gameObject.AddComponent<LeaderboardsScreen>(), "_Title", "_UIGrid");
        EngineHost.SetField(leaderboards, "_LeaderboardsMenuPrefab", rowPrefab);
        UserGameCenter.Instance.Initialize();
        ProfileScreenBFF screen = Wire(W<ProfileScreenBFF>(profile, "ProfileScreen", "_leaderboardsScreen", leaderboards,
            "_deactivateOnAndroid", new List<GameObject>(), "_deactivateOnAndroidKeyLoc", new List<string>()), "_statsButton");
        string[] totals = { "_totalTimePlayed", "_totalScore", "_totalSoldiersKilled", "_dollarWon", "_progression" };
        TotalStatsBFF total = Wire(W<TotalStatsBFF>(stats, "Totals"), totals);
        Hide(boards, stats);
        s_root.gameObject.SetActive(true);
        NavigationManager.SetInitialScreen(profile);

        EngineHost.Click(Button(profile, screen, "OnOpenLeaderboardElite"));
        EngineHost.Run(1f, 0.1f);
        Assert.Same(boards, NavigationManager.CurrentScreen);
        Assert.Equal("T_LEADERBOARD_ELITE", Text(boards, "_Title"));
        Transform grid = boards.transform.Find("_UIGrid");
        // The elite leaderboard is expected to fill the grid with 20 rows cloned from the row
        // prefab.
        Assert.Equal(20, grid.childCount);

        stats.gameObject.SetActive(true);
        // Activating the stats page and stepping once lets its labels fill from the saved totals.
        EngineHost.Step(0.1f);
        Assert.Equal(new[] { new TextCounter.TimeFormatter().Format(185), "5000", "42", "300", (100 / StaticGameData.mapInfos.Length) + "%" },
            Array.ConvertAll(totals, label => Text(total, label)));
    }
}
