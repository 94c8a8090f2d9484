// The start: does the engine's part for the boot scene (the objects its scene file holds), then runs frames
// until the loader has brought in the first level.
using HUD.InGame;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Makes a named child object under parent and returns its new T component, so one expression
    /// both builds a widget and yields the value for a field.
    /// </summary>
    static T Widget<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static void BootScene()
    {
        // The game prefab gets its tag and components first, so the initializer's
        // valbezoGamePrefab field points at a ready object.
        GameObject gamePrefab = EngineHost.Prefab("ValbezoGame");
        gamePrefab.tag = Tags.ValbezoGame;
        gamePrefab.AddComponent<ValbezoGame>();
        gamePrefab.AddComponent<ShieldManager>();

        // Built inactive, as a scene loads: every object exists before the first Awake.
        GameObject scene = new GameObject("BootScene");
        scene.SetActive(false);
        GameObject bootRoot = new GameObject("BootRoot");
        bootRoot.transform.parent = scene.transform;
        EngineHost.SetField(Widget<ValbezoGameInitializer>("Initializer", bootRoot.transform), "valbezoGamePrefab", gamePrefab);

        CoinsPopupManager popups = Widget<CoinsPopupManager>("Popups", scene.transform);
        EngineHost.SetField(popups, "_buyingPopup", Widget<PopupBuyingInApp>("PopupBuyingInApp", popups.transform));
        EngineHost.SetField(popups, "_shopBusyKeyLoc", "");
        Widget<AssetBundleReader>("AssetBundles", scene.transform);
        GameObject moneyPopup = new GameObject("MoneyPopup");
        moneyPopup.transform.parent = scene.transform;
        // The money popup starts hidden; the appearer only receives a reference to it.
        moneyPopup.SetActive(false);
        EngineHost.SetField(Widget<GeometricMoneyPopupAppearer>("MoneyPopupAppearer", scene.transform), "_moneyPopup", moneyPopup);

        GameObject uiRoot = new GameObject("UI Root");
        // Kept across level loads, so the HUD and the loader's _UIRoot outlive the boot scene.
        Object.DontDestroyOnLoad(uiRoot);
        Widget<HUDInGameBFFControl>("HUDInGame", uiRoot.transform).gameObject.SetActive(false);

        Loader loader = Widget<Loader>("Loader", scene.transform);
        Transform ngui = new GameObject("LoaderNGUI").transform;
        ngui.parent = scene.transform;
        object[] fields =
        {
            "_loadingFilledSprite", Widget<UIFilledSprite>("LoadingFill", ngui), "_loadingLabelPercent", Widget<UILabel>("LoadingPercent", ngui),
            "_retryOrAbortPopup", Widget<UIPanel>("RetryOrAbortPopup", ngui), "_retryOrAbortPopupLabel", Widget<UILabel>("RetryOrAbortLabel", ngui),
            "_loadingLabelDesc", Widget<UILabel>("LoadingDesc", ngui), "_confirmDownloadPopup", Widget<UIPanel>("ConfirmDownloadPopup", ngui),
            "_cancelButton", Widget<UIButton>("Cancel", ngui), "loaderNGUI", ngui.gameObject, "_UIRoot", uiRoot
        };
        // fields holds name/value pairs: each even index is a field name and the next index is its
        // value. With nine pairs, i runs 0, 2, …, 16.
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(loader, (string)fields[i], fields[i + 1]);
        }
        // Activating last means every Awake runs with all fields already set.
        scene.SetActive(true);
    }

    public static int Main()
    {
        EngineHost.RegisterScene("Boot", BootScene);
        // The first level's builder adds nothing, so loading it only changes the loaded level
        // name.
        EngineHost.RegisterScene(ValbezoGame.CurrentScene, () => { });
        string firstLevel = ValbezoGame.CurrentScene;
        Application.LoadLevel("Boot");
        // At most 600 steps of 1/30 s, which is 20 s of game time, stopping once the first level
        // is loaded.
        for (int frame = 0; frame < 600 && Application.loadedLevelName != firstLevel; frame++)
        {
            EngineHost.Step(1f / 30f);
        }
        Debug.Log("Level loaded: " + Application.loadedLevelName + " at t=" + Time.time.ToString("0.00") + "s");
        Application.Quit();
        // Exit code 0 when the first level was reached within the frame limit, 1 on timeout.
        return Application.loadedLevelName == firstLevel ? 0 : 1;
    }
}
