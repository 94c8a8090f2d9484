using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class BootTests
    {
        static GameObject s_moneyPopup;

        // The persistent game prefab, as the boot scene holds it: the game and the shield keeper.
        static GameObject GamePrefab()
        {
            GameObject prefab = EngineHost.Prefab("ValbezoGame");
            prefab.tag = Tags.ValbezoGame;
            prefab.AddComponent<ValbezoGame>();
            prefab.AddComponent<ShieldManager>();
            return prefab;
        }

        // The game the boot makes of its prefab, for a mission's tests: its start-up (terms, sign-in, ads) left out.
        internal static ValbezoGame Game()
        {
            GameObject prefab = GamePrefab();
            prefab.GetComponent<ValbezoGame>().enabled = false;
            return ((GameObject)Object.Instantiate(prefab)).GetComponent<ValbezoGame>();
        }

        // The boot scene: the initializer under a parent, and the menu holding the starter coins popup.
        static void BootScene()
        {
            GameObject prefab = GamePrefab();
            EngineHost.RegisterScene("Boot", () =>
            {
                GameObject initializer = new GameObject("Initializer");
                initializer.SetActive(false);
                initializer.transform.parent = new GameObject("BootRoot").transform;
                EngineHost.SetField(initializer.AddComponent<ValbezoGameInitializer>(), "valbezoGamePrefab", prefab);
                initializer.SetActive(true);
                s_moneyPopup = new GameObject("MoneyPopup");
                s_moneyPopup.SetActive(false);
                EngineHost.SetField(new GameObject("Menu").AddComponent<GeometricMoneyPopupAppearer>(), "_moneyPopup", s_moneyPopup);
            });
            Application.LoadLevel("Boot");
        }

        static FakeAds Driver()
        {
            return Object.FindObjectOfType<FakeAdsManager>()._driver;
        }

        [Fact]
        public void BootCreatesOneGameThatOutlivesSceneLoadsAndIsHandedToCallers()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldHp", 35);
            ValbezoGame sent = null, used = null;
            ValbezoGameAccessor.Send(game => sent = game);
            BootScene();
            ValbezoGameAccessor.Use(game => used = game);
            Assert.Null(used);
            EngineHost.Step(0.1f);
            Application.LoadLevel("Boot");
            EngineHost.Step(0.1f);

            GameObject[] games = GameObject.FindGameObjectsWithTag(Tags.ValbezoGame);
            Assert.Single(games);
            Assert.Null(GameObject.Find("BootRoot"));
            Assert.Same(games[0].GetComponent<ValbezoGame>(), sent);
            ValbezoGameAccessor.Use(game => used = game);
            Assert.Same(sent, used);
            // The game's shield keeper lives on with it.
            Assert.Same(games[0].GetComponent<ShieldManager>(), ShieldManager.Instance);
            Assert.Equal(35, ShieldManager.ShieldHp);
        }

        [Fact]
        public void FirstLaunchShowsTermsThenAdsAndStarterCoinsOnlyOnce()
        {
            EngineHost.Reset();
            int done = 0;
            System.Action onDone = () => done++;
            ValbezoGame.onInitializationDone += onDone;
            BootScene();
            EngineHost.Step(0.1f);
            ValbezoGame.onInitializationDone -= onDone;

            // Ready at once; the fake terms answer after a second, then the banner and bubble show.
            Assert.Equal(1, done);
            Assert.Null(Object.FindObjectOfType<FakeAdsManager>());
            EngineHost.Run(1.5f, 0.1f);
            Assert.True(Driver()._isBannerDisplayed);
            Assert.True(Driver()._bShowFakeBubble);
            Assert.False(s_moneyPopup.activeSelf);
            EngineHost.Run(9f, 0.1f);
            Assert.True(s_moneyPopup.activeSelf);

            // Buying "remove ads" takes the ads down.
            Shop.kPurchasableAds.SetOwnedCount(1);
            Assert.False(Driver()._isBannerDisplayed);
            Assert.False(Driver()._bShowFakeBubble);

            // Next launch, same player prefs: no terms, ads load, no second coins popup.
            Object.DestroyImmediate(GameObject.FindGameObjectWithTag(Tags.ValbezoGame));
            Object.DestroyImmediate(Object.FindObjectOfType<FakeAdsManager>().gameObject);
            BootScene();
            EngineHost.Run(11f, 0.1f);
            Assert.False(s_moneyPopup.activeSelf);
            Assert.False(Driver()._isBannerDisplayed);
            Assert.True(ValbezoGame.IsInitializationDone);
        }
    }
}
