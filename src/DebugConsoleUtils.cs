/*
 * A mixed set of debug console commands for the running game. They switch the language, save, load
 * and delete the save file, set and print resources, open a popup, hide HUD parts, spawn test
 * prefabs and read the locale. ShowGraphicInfo shares one flag with OnGUI, which draws the FPS
 * overlay while it is on. ForceGraphicConfig is the only command that reads its arguments.
 */
using Valbezo;
using UnityEngine;
using System;
using System.IO;
using HUD.InGame;

public class DebugConsoleUtils : MonoBehaviour
{
    public MonoBehaviour Popup1;
    public MonoBehaviour Popup2;
    public MonoBehaviour PopupParent;
    public MonoBehaviour PopupMoney;
    private bool _bShowGraphInfo;
    public GameObject PrefabYetiForTestPerf;
    private GameObject _Montain = null;

    public void SwitchLang(object[] args)
    {
        // Both community managers are set as targets on a fresh singleton before the locale
        // changes.
        AbstractCommunityManager[] arrayOfCommunityManagers = {CommunityManagerFr.GetInstance(), CommunityManagerCN.GetInstance()};

        CommunityManager.InvalidateSingleton();
        CommunityManager.SetTargets(arrayOfCommunityManagers);
        string strLocale = Localization.language;
        // The switch toggles: from CommunityManagerFr's locale it goes to CommunityManagerCN's,
        // and from any other locale to CommunityManagerFr's.
        if (strLocale == CommunityManagerFr.USER_LOCALE)
        {
            strLocale = CommunityManagerCN.USER_LOCALE;
            Localization.language = CommunityManagerCN.USER_LOCALE;
        }
        else
        {
            strLocale = CommunityManagerFr.USER_LOCALE;
            Localization.language = CommunityManagerFr.USER_LOCALE;
        }

        debug.Log("Switching to " + strLocale);
        // Enum.Parse, ignoring case, throws when the locale string is no eAppLanguage name.
        gs.ini.currentActiveLang = (eAppLanguage) Enum.Parse(typeof (eAppLanguage), strLocale, true);
        // The SNS settings, notifications and atlases are refreshed only after the language is
        // set.
        CommunityManager.GetInstance().ResetSNSSetting();
        NotificationsManager.Init();
        Localization.UpdateAtlases();
    }

    public void SaveGame(object[] args)
    {
        ValbezoGame.SaveGame();
    }

    public void LoadGame(object[] args)
    {
        ValbezoGame.LoadGame();
    }

    public void DeleteSaveFile(object[] args)
    {
        var filename = CommunityManager.SaveFilename;
        // File.Delete raises no error when the file is absent.
        File.Delete(filename + ".dat");
    }

    public void SetRandomValues(object[] args)
    {
        ResourceGame.sType rType = new ResourceGame.sType();
        // Sets 255 on a default-constructed resource type.
        InGameScene.ResourceGameAccessor.setNumResource(rType, 0xFF);
    }

    public void DisplayValues(object[] args)
    {
        debug.Log("Credits: " + InGameScene.ResourceGameAccessor.getNumResource(ResourceGame.kCredits));
        debug.Log("Coins: " + InGameScene.ResourceGameAccessor.getNumResource(ResourceGame.kCoin));
        debug.Log("Health: " + InGameScene.ResourceGameAccessor.getNumResource(ResourceGame.kHealth));
        debug.Log("Shield: " + InGameScene.ResourceGameAccessor.getNumResource(ResourceGame.kShield));
        debug.Log("EWT: " + InGameScene.ResourceGameAccessor.getNumResource(ResourceGame.kEWT));
        debug.Log("Bomb ammo: " + InGameScene.ResourceGameAccessor.getNumResource(ResourceGame.kSecondaryWeaponAmmo));
    }

    public void AskForPopup(object[] args)
    {
        // GetComponent gives null when PopupParent has no PopupStackManager, and the call then
        // throws.
        IGalaxyPopup popup = PopupParent.GetComponent<PopupStackManager>().CreateCustomPopup<ReviewPopup>();
        popup.Init();
    }

    public void SetResolution(object[] args)
    {
        // 960 by 640, windowed, since the third argument turns fullscreen off.
        Screen.SetResolution(960, 640, false);
    }

    public void RemoveUIPanel(object[] args)
    {
        // Only active widgets are found; of those, each enabled widget has its whole object
        // switched off.
        var lstWidget = InGameScene.Instance.HudInGameInstance.GetComponentsInChildren<UIWidget>();

        foreach (UIWidget widget in lstWidget)
        {
            if (widget.enabled)
                widget.gameObject.SetActive(false);
        }
    }

    public void ToggleBorderIcons(object[] args)
    {
        // The HUD icons anchored to a side or corner of the screen are hidden or shown again.
        foreach (UIAnchor anchor in InGameScene.Instance.HudInGameInstance.GetComponentsInChildren<UIAnchor>(true))
        {
            // Center-anchored icons stay; inactive ones are found too, so a second call shows the
            // hidden icons again.
            if (anchor.side != UIAnchor.Side.Center)
            {
                anchor.gameObject.SetActive(!anchor.gameObject.activeSelf);
            }
        }
    }

    public void TestClouds(object[] args)
    {
        // Five copies at random: x from -25 to 25, y from 175 to 225, z from -3.75 to -2.5.
        for (int i = 0; i < 5; i++)
        {
            Vector3 vPosition = new Vector3(
                -25.0f + 50.0f * UnityEngine.Random.Range(0.0f, 1.0f),
                175.0f + 50.0f * UnityEngine.Random.Range(0.0f, 1.0f),
                -0.05f * UnityEngine.Random.Range(50.0f, 75.0f)
                );

            GameObject go = (GameObject) GameObject.Instantiate(PrefabYetiForTestPerf, vPosition, Quaternion.identity);
        }
    }

    public void ShowGraphicInfo(object[] args)
    {
        // The flag turns the OnGUI overlay on or off; the values are also logged once.
        _bShowGraphInfo = !_bShowGraphInfo;
        debug.Log("FPS: " + ValbezoGame.currentFPS + "      Level: " + ValbezoGame.graphicLevel);
        debug.Log(GalaxyConfig.inst.appScreen.graphics + "");
    }

    public void ForceGraphicConfig(object[] args)
    {
        // Three string arguments are needed: min, max and ideal. int.Parse throws on text that is
        // not a whole number, and a non-string argument fails the cast.
        if (args.Length < 3)
        {
            debug.LogError("ForceGraphicConfig take 3 args (min, max, ideal)");
            return;
        }

        int min = int.Parse((string) args[0]);
        int max = int.Parse((string) args[1]);
        int ideal = int.Parse((string) args[2]);

        GalaxyConfig.inst.ForceSetGraphicLevelConfig(min, max, ideal);
        debug.Log("Graphic config was forced, please, restart this scene for changes to take effect: min=" + min + " max=" + max + " ideal=" + ideal);
    }

    private void OnGUI()
    {
        // The overlay is a 150 by 25 label in the top-right corner, 10 pixels from the top.
        if (_bShowGraphInfo == true)
        {
            // add info
            GUI.Label(new Rect(Screen.width - 150.0f, 10.0f, 150.0f, 25.0f),
                "FPS Level : " + ValbezoGame.graphicLevel + "      FPS: " + ValbezoGame.currentFPS);
        }
    }

    public void GetLocaleCountry(object[] args)
    {
        // Both come from the current culture settings of the running process.
        DebugConsole.LogMessage("Locale: " + System.Globalization.CultureInfo.CurrentCulture.Name + " Country: " + System.Globalization.RegionInfo.CurrentRegion.Name);
    }
}
