/*
 * Drives the debug console through its on-screen buttons and checks the text each command category
 * writes to standard output. OpenConsole builds and opens the console. Type clicks buttons one
 * frame at a time while Console.Out is redirected, then returns what was captured. Passing a JSON
 * string to OpenConsole swaps in a small command list, which reaches error paths such as unknown
 * commands or missing arguments. Several tests restore the shared state they change, such as
 * money, XP, the login flag or the language.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DebugConsoleTests
{
    static StringWriter s_output;

    // The console as the scene holds it: the command components beside it, opened with the backquote key.
    static GameObject OpenConsole(string commandsJson = null)
    {
        GameObject go = new GameObject("DebugConsole");
        // The console is inactive while its fields and command components are set, so its start-up
        // code sees them all.
        go.SetActive(false);
        DebugConsole console = go.AddComponent<DebugConsole>();
        EngineHost.SetField(console, "textStyle", new GUIStyle());
        // A null argument loads the command list shipped as a resource; a given string replaces it
        // with a tailored list.
        EngineHost.SetField(console, "_consoleCommandsJson", commandsJson == null ? Resources.Load<TextAsset>("DebugConsole/DebugConsoleCommands") : new TextAsset(commandsJson));
        foreach (Type commands in new[] { typeof(DebugConsoleCheats), typeof(DebugConsoleShop), typeof(DebugConsoleUtils), typeof(DebugConsoleBusiness), typeof(DebugConsoleFacebook), typeof(DebugConsoleGameCenter), typeof(DebugConsoleLeaks) })
        {
            go.AddComponent(commands);
        }
        go.SetActive(true);
        // The backquote key opens the console, and the step lets it draw its buttons before any
        // click.
        EngineHost.Key(KeyCode.BackQuote);
        EngineHost.Step(0.02f);
        return go;
    }

    // Clicks the buttons one frame each and returns what the console printed meanwhile.
    static string Type(params string[] buttons)
    {
        // Only writes between the two SetOut calls are captured; the previous writer is put back
        // so later output goes where it went before.
        TextWriter previous = Console.Out;
        s_output = new StringWriter();
        Console.SetOut(s_output);
        foreach (string button in buttons)
        {
            EngineHost.ClickGUI(button);
            EngineHost.Step(0.02f);
        }
        Console.SetOut(previous);
        return s_output.ToString();
    }

    [Fact]
    public void ConsoleRunsACommandOfACategoryAndAnswersUnknownCommandsAndWrongArguments()
    {
        EngineHost.Reset();
        OpenConsole();
        // Coins set to 42 must show in DisplayValues. Retour leads back so Utils can be opened
        // again, and after Sortir the same click prints no values.
        InGameScene.ResourceGameAccessor.setNumResource(ResourceGame.kCoin, 42);
        Assert.Contains("Coins: 42", Type("Utils...", "DisplayValues"));
        Assert.Contains("Credits:", Type("Retour", "Utils...", "DisplayValues"));
        Assert.DoesNotContain("Credits:", Type("Sortir", "DisplayValues"));

        EngineHost.Reset();
        // In this tailored list, Teleport is answered as unknown and ForceGraphicConfig gets one
        // argument where three are needed.
        OpenConsole("{\"categories\": [{\"name\": \"utils\", \"commands\": {\"Teleport\": {\"to\": [\"a\"]}, \"ForceGraphicConfig\": {\"min\": \"1\"}}}]}");
        string output = Type("Utils...", "Teleport", "ForceGraphicConfig");
        Assert.Contains("Unknown command : Teleport", output);
        Assert.Contains("ForceGraphicConfig take 3 args", output);
        // The last message rises a pixel a frame from a third of the screen height and clears at a fifth.
        System.Reflection.FieldInfo popup = typeof(DebugConsole).GetField("sMessagePopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        // If the screen is 640 pixels high, the rise is 640/3 − 640/5 ≈ 85 pixels, so about 85
        // frames. That falls between the 80 frames of the first run and the 90 after the second.
        EngineHost.Run(1.6f, 0.02f);
        Assert.NotNull(popup.GetValue(null));
        EngineHost.Run(0.2f, 0.02f);
        Assert.Null(popup.GetValue(null));
    }

    [Fact]
    public void CheatsGiveMoneyAndGradeAndAnswerMissingArguments()
    {
        EngineHost.Reset();
        // The mission scene supplies the HUD, waves and score the cheats act on; the top-left icon
        // under the HUD is what ToggleBorderIcons should hide.
        Valbezo.Tests.MissionTests.MissionScene(1000);
        UIAnchor icon = new GameObject("Icon").AddComponent<UIAnchor>();
        icon.side = UIAnchor.Side.TopLeft;
        icon.transform.parent = InGameScene.Instance.HudInGameInstance.transform;
        OpenConsole();
        bool? victory = null;
        WaveManager.MissionHasFinished finished = (v, d) => victory = v;
        WaveManager.MissionHasFinishedEvent += finished;
        int money = Valbezo.Shop.Instance.Money;
        // FreeMoney adds 10000 to the current money, and SetGrade gives grade 3 with the XP
        // threshold of levels[3].
        Assert.Contains("Money: " + (money + 10000), Type("DEBUG Cheats...", "FreeMoney"));
        Assert.Contains("Grade 3, XP " + StaticGameData.levels[3].xpThreshold, Type("SetGrade"));
        Assert.Equal(3, ScoreManager.LevelIndex);
        Type("FinishMission", "UpgradeAllWeapons", "Retour", "Utils...", "ToggleBorderIcons");
        // FinishMission should report a victory through MissionHasFinishedEvent within 2 seconds;
        // the handler is removed before the asserts.
        EngineHost.Run(2f, 0.1f);
        WaveManager.MissionHasFinishedEvent -= finished;
        Assert.True(victory);
        Assert.False(icon.gameObject.activeSelf);
        Assert.True(AbstractWeapon.IsUpgradeOwned(AbstractWeapon.EWeapon.E_MORTAR, AbstractWeapon.EUpgradeType.E_RANGE_IMPROVED));
        // Entries whose ids contain ".E_" go back to none owned, the stored XP to 0, and the money
        // loses the 10000 given.
        foreach (Valbezo.ShopEntry entry in Valbezo.Shop.kShopData.Values)
        {
            if (entry.Id.Contains(".E_"))
                ((Valbezo.ShopItem)entry).SetOwnedCount(0);
        }
        // Other tests start from no experience and the money they find.
        ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, ScoreManager.kTotalXpKey, 0);
        ScoreManager.LoadXp();
        Valbezo.Shop.Instance.AddMoney(-10000);

        EngineHost.Reset();
        // A FreeMoney entry with no arguments must get the missing-argument answer.
        OpenConsole("{\"categories\": [{\"name\": \"cheats\", \"commands\": {\"FreeMoney\": {}}}]}");
        Assert.Contains("FreeMoney takes 1 arg (amount)", Type("DEBUG Cheats...", "FreeMoney"));
    }

    [Fact]
    public void ShopCommandsReachTheUnpaidStore()
    {
        EngineHost.Reset();
        OpenConsole();
        int money = Valbezo.Shop.Instance.Money;
        // The store reports a price, but each purchase completes as CANCEL and the money is
        // unchanged.
        string output = Type("Shop...", "ShopIsEnabled", "ShopGetItemPrice", "ShopBuy", "FreeMoneyShop");
        Assert.Contains("ShopIsEnabled: True", output);
        Assert.Contains("ShopGetItemPrice: com.evnoro.solviria.inapp.x4 : 7.99 €", output);
        Assert.Contains("completed com.evnoro.solviria.inapp.x4 : CANCEL", output);
        Assert.Contains("completed A60Coin : CANCEL", output);
        Assert.Equal(money, Valbezo.Shop.Instance.Money);
    }

    [Fact]
    public void UtilitiesSwitchLanguageAndResolutionAndAskForAReview()
    {
        EngineHost.Reset();
        string language = Localization.language;
        PopupStackManager popups = new GameObject("Popups").AddComponent<PopupStackManager>();
        EngineHost.SetField(OpenConsole().GetComponent<DebugConsoleUtils>(), "PopupParent", popups);
        // After setting 1136×640, the SetResolution command is expected to leave the width at 960.
        Screen.SetResolution(1136, 640, true);
        string output = Type("Utils...", "SwitchLang", "SetResolution", "GetLocaleCountry", "ForceGraphicConfig", "AskForPopup");
        Assert.NotNull(popups.transform.Find("ReviewPopup"));
        // SwitchLang moves to the French community locale and makes its manager the current one;
        // the previous language is then put back.
        Assert.Equal(CommunityManagerFr.USER_LOCALE, Localization.language);
        Localization.language = language;
        Assert.Same(CommunityManagerFr.GetInstance(), CommunityManager.GetInstance());
        Assert.DoesNotContain("Exception", output);
        Assert.Equal(960, Screen.width);
        Assert.Contains("Country: ", output);
        Assert.Contains("min=0 max=2 ideal=1", output);
    }

    [Fact]
    public void FacebookCommandsGoThroughTheSignedOutService()
    {
        EngineHost.Reset();
        OpenConsole();
        // While signed out, init reports success, no page is opened, the graph request finds no
        // data and the feed dialog fails.
        string output = Type("Facebook...", "FacebookInit", "FacebookSession", "FacebookGraphRequest", "FacebookWebDialogFeed");
        Assert.Contains("Facebook is initialized", output);
        Assert.Empty(EngineHost.OpenedUrls);
        Assert.Contains("failed to get a non empty dictionary", output);
        Assert.Contains("Facebook dialog failed: Not logged in", output);

        // The login flag is set only around these two clicks and is cleared before the asserts, so
        // later tests run signed out.
        FB.IsLoggedIn = true;
        output = Type("FacebookSession", "FacebookWebDialogAppRequest");
        FB.IsLoggedIn = false;
        Assert.Contains("https://www.facebook.com/ValbezoGame", EngineHost.OpenedUrls);
        Assert.Contains("Facebook dialog done", output);
    }

    [Fact]
    public void SdkCommandsAnswerThatNoAdIsServed()
    {
        EngineHost.Reset();
        OpenConsole();
        // Every ad query should answer False, and no command may throw.
        string output = Type("Business...", "Chartboost", "GetMoreGames", "Chillingo", "TermsChillingo", "Flurry", "FlurryAds", "MoPubAds", "MillenialMediaAds", "PocketChange",
            "AdsBanners", "AdsInterstitials", "AdsOffer", "AdsRater", "CreateLocalNotifications", "DeleteAllLocalNotifications");
        Assert.Contains("Chartboost more apps result : False", output);
        Assert.Contains("Flurry ad result : False", output);
        Assert.Contains("Flurry: no driver on LinuxPlayer, analytics go to AnalyticsDriverDebug", output);
        Assert.Contains("Millenial Media fullscreen result : False", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void GameCenterCommandsReachTheDebugService()
    {
        EngineHost.Reset();
        OpenConsole();
        // The debug service should sign in, report a player name and return 20 leaderboard rows.
        string output = Type("Gamecenter...", "Initialize", "SignIn", "IsSignedIn", "GetPlayerName", "SignOut", "ShowGameCenterUI", "ShowAchievementsUI", "ShowAllLeaderboardsUI",
            "ShowLeaderboardsUI", "UnlockAchievements", "ReadLeaderboard", "IsAchievementUnlocked", "SubmitRanking", "WhisperSynchronizeProgress", "WhisperRestoreProgress");
        Assert.Contains("UGCR_OK", output);
        Assert.Contains("ReadLeaderboard: 20 rows", output);
        Assert.Contains("IsSignedIn: True", output);
        Assert.Contains("GetPlayerName: DebugPlayer", output);
        Assert.Contains("IsAchievementUnlocked: False", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void LeakCommandsListWhatIsLoaded()
    {
        EngineHost.Reset();
        // One atlas exists before the console opens; the listings report it, and a later Atlases
        // click still counts one after UnloadAtlas.
        new GameObject("Atlas").AddComponent<UIAtlas>();
        OpenConsole();
        new GameObject("Leaks").AddComponent<DetectLeaks>();
        string output = Type("DEBUG Leaks...", "ListLoadedGameObjects", "UnloadAtlas", "ListLoadedTextures", "ListLoadedAudio");
        Assert.Contains("End Wee |||| 3", output);
        Assert.Contains("Atlasse List : 1", output);
        Assert.Contains("Atlasse List : 1", Type("Atlases"));
    }
}
