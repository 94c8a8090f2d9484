/*
 * Tests the boot loader and the loading-screen manager, using a fresh temporary folder as the
 * bundle server. Bundle fills bundle entries by reflection so each path is a file URI inside that
 * folder. Boot builds the boot scene inactive, injects the loader's widgets and then activates it;
 * tests advance the host and read the loader's labels, fill amount and retry panel. StartGame adds
 * the game object and runs one second, after which the loader is expected to be gone and the game
 * scene loaded. xUnit builds a new instance per test, so each test gets its own folder and a reset
 * host.
 */
using System.IO;
using System.Reflection;
using HUD.InGame;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class LoaderTests
    {
        /// <summary>
        /// Bundles are written into this folder as plain files. A bundle with no file behind it
        /// makes its download fail, which the retry test relies on.
        /// </summary>
        readonly string _server = Directory.CreateTempSubdirectory("valbezo-bundles").FullName;
        Loader _loader;
        UILabel _percent, _desc, _retryLabel;
        UIFilledSprite _fill;
        UIPanel _retry;
        GameObject _hud;

        static T Widget<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        // A bundle of the list read by the AssetBundleReader, as the inspector would fill it.
        AssetBundleInfo Bundle(string file, float size)
        {
            AssetBundleInfo info = new AssetBundleInfo();
            // The list holds pairs of private field name and value. _path is the AbsoluteUri of a
            // local path, a file: URI.
            object[] values = { "_platform", AssetBundle.Platform, "_size", size, "_version", 1, "_path", new System.Uri(Path.Combine(_server, file)).AbsoluteUri };
            for (int i = 0; i < values.Length; i += 2)
            {
                // With NonPublic | Instance, GetField does not return private fields declared on a
                // base class, so each name must be declared on AssetBundleInfo itself. Otherwise
                // the lookup yields null and SetValue throws.
                typeof(AssetBundleInfo).GetField((string)values[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, values[i + 1]);
            }
            return info;
        }

        // The boot scene before the game object exists: popup manager, bundle list, loader and its widgets.
        void Boot(params AssetBundleInfo[] bundles)
        {
            // The registered factory and CurrentScene name the scene the loader is expected to
            // load once the game object exists.
            EngineHost.RegisterScene("Game", () => new GameObject("GameWorld"));
            ValbezoGame.CurrentScene = "Game";
            GameObject holder = new GameObject("Boot");
            holder.SetActive(false);
            CoinsPopupManager popups = holder.AddComponent<CoinsPopupManager>();
            EngineHost.SetField(popups, "_buyingPopup", Widget<PopupBuyingInApp>("Buying"));
            EngineHost.SetField(popups, "_shopBusyKeyLoc", "");
            EngineHost.SetField(holder.AddComponent<AssetBundleReader>(), "_assetBundles", bundles);
            holder.AddComponent<GeometricMoneyPopupAppearer>();
            GameObject uiRoot = new GameObject("UI Root");
            // DontDestroyOnLoad keeps UI Root and its HUD child across the scene load, so the HUD
            // asserts after StartGame read the same object.
            Object.DontDestroyOnLoad(uiRoot);
            _hud = new GameObject("HUD");
            _hud.AddComponent<HUDInGameBFFControl>();
            _hud.transform.parent = uiRoot.transform;
            _hud.SetActive(false);
            GameObject loader = new GameObject("Loader");
            loader.SetActive(false);
            _loader = loader.AddComponent<Loader>();
            // Pairs of field name and widget. The assignments inside the initializer also keep
            // each widget in a test field for later asserts.
            object[] fields = { "_loadingFilledSprite", _fill = Widget<UIFilledSprite>("Fill"), "_loadingLabelPercent", _percent = Widget<UILabel>("Percent"),
                "_retryOrAbortPopup", _retry = Widget<UIPanel>("Retry"), "_retryOrAbortPopupLabel", _retryLabel = Widget<UILabel>("RetryLabel"),
                "_loadingLabelDesc", _desc = Widget<UILabel>("Desc"), "_cancelButton", Widget<UIButton>("Cancel"), "loaderNGUI", new GameObject("LoaderNGUI"), "_UIRoot", uiRoot };
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(_loader, (string)fields[i], fields[i + 1]);
            }
            // The retry panel starts hidden; only the failed-download test expects it to show.
            _retry.gameObject.SetActive(false);
            // The holder is activated before the loader, so the bundle reader and popup manager
            // have woken by the time the loader wakes.
            holder.SetActive(true);
            loader.SetActive(true);
        }

        static void StartGame()
        {
            new GameObject("ValbezoGame").AddComponent<ValbezoGame>();
            EngineHost.Run(1f, 0.1f);
        }

        /// <summary>
        /// Runs once per test because xUnit makes a new instance for each one.
        /// </summary>
        public LoaderTests()
        {
            EngineHost.Reset();
        }

        /// <summary>
        /// The 10-size entry is backed by a one-character file. After 0.1 s the loader shows 0% and
        /// the file's name; after 0.3 s more it shows full fill, 100% and the install text.
        /// </summary>
        [Fact]
        public void ShowsTheDownloadThenLoadsTheGameSceneOnceTheGameIsReady()
        {
            File.WriteAllText(Path.Combine(_server, "a.bundle"), "A");
            Boot(Bundle("a.bundle", 10f));
            EngineHost.Step(0.1f);
            Assert.Equal("0%", _percent.text);
            Assert.Equal("Downloading a.bundle...", _desc.text);

            EngineHost.Run(0.3f, 0.1f);
            Assert.Equal(1f, _fill.fillAmount);
            Assert.Equal("100%", _percent.text);
            Assert.Equal("Installing the downloaded content...", _desc.text);

            StartGame();
            Assert.Equal("Game", Application.loadedLevelName);
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not, since the C# reference itself is still set.
            Assert.True(_loader == null);
            Assert.True(_hud.activeSelf);
            // The HUD component under the kept UI Root is expected to be what InGameScene hands
            // out.
            Assert.Same(_hud.GetComponent<HUDInGameBFFControl>(), InGameScene.Instance.HudInGameInstance);
        }

        /// <summary>
        /// The game object is created before Boot, and no bundles are listed, so nothing needs
        /// downloading and the loader is expected to finish within the one second run.
        /// </summary>
        [Fact]
        public void WithTheGameAlreadyThereTheLoaderGoesAtItsFirstFrame()
        {
            new GameObject("ValbezoGame").AddComponent<ValbezoGame>();
            Boot();
            EngineHost.Run(1f, 0.1f);
            Assert.Equal("Game", Application.loadedLevelName);
            Assert.Equal("ResolutionTestScene", ValbezoGame.CurrentScene);
            Assert.True(_loader == null);
            Assert.True(_hud.activeSelf);
        }

        /// <summary>
        /// No b.bundle file exists yet, so the first attempt is expected to fail, show the retry
        /// panel with the file's name, and stay at 0%.
        /// </summary>
        [Fact]
        public void AFailedDownloadAsksToRetryOrAbortAndRetryFetchesItAgain()
        {
            Boot(Bundle("b.bundle", 70f));
            EngineHost.Run(0.5f, 0.1f);
            Assert.Equal("0%", _percent.text);
            Assert.True(_retry.gameObject.activeSelf);
            Assert.Equal("Could not download b.bundle.", _retryLabel.text);
            Assert.Equal(0, gs.ini.getNum(eInternalNum.kiInventoryVersion));

            // The file is written first. The retry button sends OnRetryClick to the loader, and
            // the second attempt is expected to hide the panel and reach 100%.
            File.WriteAllText(Path.Combine(_server, "b.bundle"), "B");
            UIButtonMessage retry = Widget<UIButtonMessage>("RetryButton");
            retry.target = _loader.gameObject;
            retry.functionName = "OnRetryClick";
            EngineHost.Click(retry.gameObject);
            EngineHost.Run(0.5f, 0.1f);
            Assert.False(_retry.gameObject.activeSelf);
            Assert.Equal("100%", _percent.text);
            Assert.Equal(1, gs.ini.getNum(eInternalNum.kiInventoryVersion));
            StartGame(); // runs the loader's queued start and lets it go
        }

        // The loading screen kept through the loads, its slider and label under it.
        static LoadingSceneManager LoadingScreen()
        {
            EngineHost.RegisterScene("Level", () => new GameObject("LevelWorld"));
            EngineHost.RegisterScene("Other", () => new GameObject("OtherWorld"));
            LoadingSceneManager manager = Widget<LoadingSceneManager>("Loading");
            manager._slider = Widget<UISlider>("Slider");
            manager._loadingText = Widget<UILabel>("Text");
            // A chained assignment gives both widgets the manager's transform as parent.
            manager._slider.transform.parent = manager._loadingText.transform.parent = manager.transform;
            return manager;
        }

        /// <summary>
        /// After 0.2 s the slider is expected at 0.3 and the label at "30%". After 0.2 s more the
        /// level is loaded and both show full.
        /// </summary>
        [Fact]
        public void StartLoadingLevelShowsTheProgressUntilTheLevelIsLoaded()
        {
            LoadingSceneManager manager = LoadingScreen();
            LoadingSceneManager.StartLoadingLevel("Level");
            EngineHost.Run(0.2f, 0.1f);
            Assert.Equal(0.3f, manager._slider.sliderValue, 3);
            Assert.Equal("30%", manager._loadingText.text);

            EngineHost.Run(0.2f, 0.1f);
            Assert.Equal("Level", Application.loadedLevelName);
            Assert.Equal(1f, manager._slider.sliderValue);
            Assert.Equal("100%", manager._loadingText.text);
        }

        /// <summary>
        /// A request made while "Level" is loading is ignored, and CurrentLevelName stays "Level".
        /// The same request is honoured once that load has finished.
        /// </summary>
        [Fact]
        public void ASecondLevelIsIgnoredWhileOneIsLoading()
        {
            LoadingScreen();
            LoadingSceneManager.StartLoadingLevel("Level");
            LoadingSceneManager.StartLoadingLevel("Other");
            Assert.Equal("Level", LoadingSceneManager.CurrentLevelName);
            EngineHost.Run(0.5f, 0.1f);
            Assert.Equal("Level", Application.loadedLevelName);

            LoadingSceneManager.StartLoadingLevel("Other");
            EngineHost.Run(0.5f, 0.1f);
            Assert.Equal("Other", Application.loadedLevelName);
        }
    }
}
