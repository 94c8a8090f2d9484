/*
 * Runs the loading screen that gets the game scene and its asset bundles ready. Awake starts
 * loading the current scene with activation held back. The first Update builds one entry per
 * bundle type, with a size weight and a driver, then starts LoadAssetBundles, which runs the
 * drivers one after another. Each later Update sums the weights of finished bundles into the
 * progress bar and picks the label and popups. ShouldDestroy ends it all: it lets the scene
 * activate, sets up the in-game HUD and destroys the loader; the retry, abort and confirm popups
 * call back into the On* handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using HUD.InGame;
using Valbezo;

public partial class Loader : MonoBehaviour
{
    /// <summary>
    /// One bundle to load: _weight is its share of the total bundle size, used for the progress
    /// bar, and _driver does the loading.
    /// </summary>
    private class AssetBundleData
    {
        public string _name;
        public float _weight;
        public int _version;

        public AssetBundleInfo _info;

        public ILoaderDriver _driver;
        public WWW _download;
        public AssetBundle _assetBundle;
    }

    #region Tweaking Data
    [SerializeField] private UIFilledSprite _loadingFilledSprite;
    [SerializeField] private UILabel _loadingLabelPercent;
    [SerializeField] private UIPanel _retryOrAbortPopup;
    [SerializeField] private UILabel _retryOrAbortPopupLabel;
    [SerializeField] private UILabel _loadingLabelDesc;
    [SerializeField] private UIPanel _confirmDownloadPopup;
    [SerializeField] private UIButton _cancelButton;
    [SerializeField] private GameObject loaderNGUI;
    [SerializeField] private GameObject _UIRoot;
    #endregion //Tweaking Data

    #region Members

    private List<AssetBundleData> _bundles;
    private float _bundlesTotalSize;
    private float _sceneProgressWeight;
    /// <summary>
    /// Set by the Awake callback; ShouldDestroy throws while it is still null.
    /// </summary>
    AsyncOperation _loadingLevel = null;
    /// <summary>
    /// The furthest bundle the progress walk in Update has reached.
    /// </summary>
    AssetBundleData _lastAssetBundle;
    /// <summary>
    /// Raised by LoadAssetBundles after a non-default driver succeeds, and lowered when the Update
    /// walk reaches a LoaderDefault bundle; while it is raised the label reads as caching.
    /// </summary>
    bool _cachingAssetBundle;
    /// <summary>
    /// Becomes true once any bundle has a driver other than LoaderDefault, and stays true.
    /// </summary>
    bool _isAssetBundleDistant;
    bool _isLoadingLevelASyncDone;
    bool _isValbezoGameInitializationDone;

    bool _dontLoadAssetBundles;
    bool _loadingAssetBundles;

    /// <summary>
    /// Caps the type loop in Update at ten types, even when EAssetBundle has more before COUNT.
    /// </summary>
    const int MAX_BUNDLES = 10;
    #endregion //members

    #region coroutines


    void ValbezoGameInitIsDone()
    {
        _isValbezoGameInitializationDone = true;
    }

    /// <summary>
    /// Needs _loadingLevel from the Awake callback, or the first line throws.
    /// </summary>
    void ShouldDestroy()
    {
        // Lets the loaded scene come in as soon as it is ready.
        _loadingLevel.allowSceneActivation = true;
        ScreenUtil.Destroy();
        loaderNGUI.SetActive(false);

        // The terms screen opens only under this flag, before the HUD is set up.
        if (gs.colocalization.panAsiaTACTest)
        {
            TermsCOPPA.Instance.LaunchTermsAndConditionScreen(result =>
            {
                debug.Log("@@@LaunchTermsAndConditionScreen:: Terms Accepted : " + result);
            });
        }

        InGameScene.InGameSceneAccessor.Init(_UIRoot);
        InGameScene.Instance.HudInGameInstance.gameObject.SetActive(true);

        // DestroyObject acts at the end of the frame and also stops this object's coroutines.
        DestroyObject(gameObject);
    }

    /// <summary>
    /// Runs each bundle's driver in turn; a driver that fails opens the retry/abort popup.
    /// </summary>
    private IEnumerator LoadAssetBundles()
    {
        // One run at a time: a second start while one runs does nothing.
        if (_loadingAssetBundles)
            yield break;
        _loadingAssetBundles = true;

        foreach (AssetBundleData abData in _bundles)
        {
            // Done or driverless bundles are skipped, so a retry resumes at the bundle that
            // failed.
            if (abData._driver == null || abData._driver._done)
                continue;

            // Waits for the driver's Load to finish; a driver is done only when its download had
            // no error.
            yield return StartCoroutine(abData._driver.Load(abData._name, abData._version));

            if (!abData._driver._done)
            {
                _retryOrAbortPopupLabel.text = Localization.Format("LoadingLabelDownloadFailed", abData._driver._assetName);
                _retryOrAbortPopup.gameObject.SetActive(true);
                // The run stops at the first failure; the flag below is still cleared, so a retry
                // can start again.
                break;
            }

            // A newer version counts as installed once its download is done.
            if (gs.ini.getNum(eInternalNum.kiInventoryVersion) < abData._version)
                gs.ini.setNum(eInternalNum.kiInventoryVersion, abData._version);

            // Downloaded content is then put in the cache.
            _cachingAssetBundle = _cachingAssetBundle || !(abData._driver is LoaderDefault);
        }
        _loadingAssetBundles = false;
    }
    #endregion

    #region Unity
    void Awake()
    {
        // The event is static, so OnDestroy has to remove this handler again.
        ValbezoGame.onInitializationDone += ValbezoGameInitIsDone;

        CoinsPopupManager.DisplayShopBusyPopup();


        // Load ASYNC SCENE GAME
        ValbezoGameAccessor.Send(valbezoGame =>
            {
                _loadingLevel = Application.LoadLevelAsync(ValbezoGame.CurrentScene);
                // Activation waits until ShouldDestroy allows it.
                _loadingLevel.allowSceneActivation = false;

                // Local bundles: nothing to download, so the cancel button goes, and the scene
                // name is switched. Remote bundles: LoadAssetBundles runs as a coroutine.
                if (!_isAssetBundleDistant)
                {
                    // LoadLevelAsync has already taken the old scene name, so the new name does
                    // not change this load.
                    DestroyObject(_cancelButton.gameObject);
                    ValbezoGame.CurrentScene = "ResolutionTestScene";
                }
                else
                {
                    StartCoroutine(LoadAssetBundles());
                }
            });
    }

    void OnDestroy()
    {
        ValbezoGame.onInitializationDone -= ValbezoGameInitIsDone;
    }

    void OnPopupYes()
    {
        _confirmDownloadPopup.gameObject.SetActive(false);
		
        // Confirm downloading if using Data on phone
        _dontLoadAssetBundles = false;

        for (int i = 0; i < _bundles.Count; ++i)
        {
            AssetBundleData abData = _bundles[i];
            // Each fresh LoaderDefault starts with _done false, so every bundle counts as not
            // loaded.
            abData._driver = new LoaderDefault();
        }
    }

    void OnPopupNo()
    {
        _dontLoadAssetBundles = true;

        // Skips the bundles and goes straight on to the scene.
        OnRetryCompleted();
    }

    void OnRetryCompleted()
    {
        _retryOrAbortPopup.gameObject.SetActive(false);

        ShouldDestroy();
    }

    void OnAbortClick()
    {
        for (int i = 0; i < _bundles.Count; ++i)
        {
            AssetBundleData abData = _bundles[i];
			
            // if user skipped the initialisation and then aborted, bundles are destroyed but we still need them for online ValbezoPopup
            if (abData._driver != null)
                Destroy(abData._driver);
        }
		
        OnRetryCompleted();
    }

    /// <summary>
    /// Drivers are plain objects: they are disposed, not destroyed.
    /// </summary>
    private void Destroy(ILoaderDriver driver)
    {
        driver.Dispose();
    }

    void OnRetryClick()
    {
        _retryOrAbortPopup.gameObject.SetActive(false);

        // Done drivers are skipped, so loading picks up at the bundle that failed.
        StartCoroutine(LoadAssetBundles());
    }

    void Update()
    {
        // Needed for IOState Tests
        ValbezoGameAccessor.Use(valbezoGame =>
            {
                _isLoadingLevelASyncDone = true;
                _isValbezoGameInitializationDone = true;
                ShouldDestroy();
            });
        // Once the accessor callback has run, the rest of Update is skipped.
        if (_isLoadingLevelASyncDone)
            return;

        if (_bundles == null)
        {
            List<AssetBundleInfo> lstAb = InGameScene.AssetBundleReaderScript.lstAssetBundle.ToList();
            string currentPlatform = AssetBundle.Platform;

            Dictionary<EAssetBundle, float> assetBundleSizeDic = new Dictionary<EAssetBundle, float>();
            _bundlesTotalSize = 0f;

            foreach (AssetBundleInfo abi in lstAb)
            {
                // Only bundles that need no download and match the current platform count toward
                // the total.
                if (!abi.NeedToDownload && abi.Platform == currentPlatform)
                {
                    if (assetBundleSizeDic.ContainsKey(abi.Type))
                    {
                        assetBundleSizeDic[abi.Type] += abi.Size;
                    }
                    else
                    {
                        assetBundleSizeDic.Add(abi.Type, abi.Size);
                    }

                    _bundlesTotalSize += abi.Size;
                }
            }

            _bundles = new List<AssetBundleData>();

            for (int i = 0; i < MAX_BUNDLES; ++i)
            {
                // Keep EAssetBundle order linked to 'Bundles' array
                if ((EAssetBundle) i == EAssetBundle.COUNT)
                    break;

                AssetBundleInfo assetBundleInfo = InGameScene.AssetBundleReaderScript.GetBundleFromType((EAssetBundle) i);

                if (assetBundleInfo == null)
                {
                    // The warning is written only in debug builds; the type is skipped in any
                    // case.
                    if (Debug.isDebugBuild)
                        Debug.LogWarning("Asset Bundle type is null for " + (EAssetBundle) i);
                    continue;
                }

                if (!assetBundleInfo.NeedToDownload && assetBundleInfo.Platform == currentPlatform)
                {
                    _bundles.Add(new AssetBundleData());
                    AssetBundleData abData = _bundles[_bundles.Count - 1];
                    abData._name = assetBundleInfo.Path;
                    abData._version = assetBundleInfo.Version;
                    // Example: types of 30 and 70 size units give weights 0.3 and 0.7, which add
                    // up to 1 for the bar.
                    abData._weight = assetBundleSizeDic[assetBundleInfo.Type] / _bundlesTotalSize;
                    _sceneProgressWeight = 1f - abData._weight;

                    // A newer version than the one installed is downloaded by the GooglePlay driver.
                    if (gs.ini.getNum(eInternalNum.kiInventoryVersion) < assetBundleInfo.Version)
                    {
                        // After this driver succeeds, LoadAssetBundles raises the installed
                        // version, so the next time the list is built the APK reader or the
                        // default driver is picked.
                        abData._driver = new LoaderGooglePlay();
                        /* Create all 'Driver' gameObject*/
                    }
                    else if (Application.platform == RuntimePlatform.Android)
                    {
                        // On Android, with this version already installed, the bundle is read from
                        // the package.
                        abData._driver = new LoaderApkReader();
                    }
                    else
                    {
                        abData._driver = new LoaderDefault();
                    }

                    abData._info = assetBundleInfo;
                }
            }

            StartCoroutine(LoadAssetBundles());
        }

        // Either the player turned the download down or the game has finished initializing: the
        // loader ends at once.
        if (_dontLoadAssetBundles || _isValbezoGameInitializationDone)
        {
            ShouldDestroy();
            return;
        }

        bool isEverythingDone = !_cachingAssetBundle;
        float totalWeight = 0f;
        string sAssetName = string.Empty;

        // Bundles are walked in order and the walk stops at the first one not done, so the bar
        // counts a finished prefix only. Example: weights 0.3 and 0.7 with the first done give a
        // bar of 0.3, shown as 30%.
        for (int i = 0; i < _bundles.Count; ++i)
        {
            AssetBundleData abData = _bundles[i];

            // Trigger the next asset if _lastAssetBundle.Load() is terminated;
            if (i >= 1 && (_bundles[i - 1] != _lastAssetBundle || !_lastAssetBundle._driver._done))
                break;

            _lastAssetBundle = abData;

            if (abData._driver == null || abData._driver._done)
                totalWeight += abData._weight;

            if (abData._driver == null)
            {
                continue;
            }

            if (_cachingAssetBundle && abData._driver is LoaderDefault)
            {
                _cachingAssetBundle = false;
            }

            _isAssetBundleDistant = _isAssetBundleDistant || !(abData._driver is LoaderDefault);

            if (!abData._driver._done)
            {
                isEverythingDone = !_cachingAssetBundle;
                break;
            }

            // A finished driver is disposed again on every later frame; each driver's Dispose then
            // finds its download already null and does nothing.
            Destroy(abData._driver);
        }

        _loadingFilledSprite.fillAmount = totalWeight;

        _loadingLabelPercent.text = string.Format("{0}%", Mathf.RoundToInt(_loadingFilledSprite.fillAmount * 100));

        if (_isAssetBundleDistant)
        {
            // The bundle entries are never null, so this holds only when no bundle was set up at
            // all.
            if (_bundles.Count(abData => abData != null) == 0)
            {
                {
                    // On the first opening, or when a client reboot is asked for, the download
                    // confirmation shows with its background child hidden and the reboot flag
                    // cleared; otherwise the retry popup opens. These run on every frame the list
                    // stays empty.
                    if (gs.ini.getNum(eInternalNum.kiOpenCount) == 1 || gs.ini.getBoolean(eInternalBool.kbNeedRebootClient))
                    {
                        _confirmDownloadPopup.gameObject.SetActive(true);
                        // Transform.Find gives null when that child path is absent, and
                        // .gameObject then throws.
                        GameObject toDisableOnPopup = _confirmDownloadPopup.transform.Find("center_container/bgPopup").gameObject;
                        toDisableOnPopup.SetActive(false);
                        gs.ini.setBoolean(eInternalBool.kbNeedRebootClient, false);
                    }
                    else
                    {
                        _retryOrAbortPopup.gameObject.SetActive(true);
                    }
                }
                return;
            }

            if (!_cachingAssetBundle)
            {
                sAssetName = _lastAssetBundle._driver._assetName;
                // This asset is shown to the player under a bundle name instead.
                if (sAssetName == "lua_version.xml")
                {
                    sAssetName = "temporaryOnlineContent.bundle";
                }
                _loadingLabelDesc.text = Localization.Format("LoadingLabelDownloadAssetBundle", sAssetName);
                return;
            }

            _loadingLabelDesc.text = Localization.Get("LoadingLabelDownloadCaching");
        }
        else
        {
            _loadingLabelDesc.text = Localization.Get("LoadingLabelLocal");
        }
    }
    #endregion
}
