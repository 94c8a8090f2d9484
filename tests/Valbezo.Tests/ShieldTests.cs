/*
 * Tests the bunker shield across saved runs and its in-game display. Each test resets the engine,
 * leaves any mission and seeds the stored shield HP in the gameplay settings; the first test also
 * seeds when that HP was saved. It then adds a ShieldManager and steps frames. The first test
 * follows the HP through healing over elapsed time, the end of a mission and a repair. The second
 * wires a gauge and a repair popup through their private fields and checks what they show before
 * and after the repair.
 */
using System;
using UnityEngine;
using Valbezo.Game;
using Xunit;

namespace Valbezo.Tests
{
    /// <summary>
    /// xUnit builds one instance per test and calls Dispose after each, so every test here ends
    /// outside a mission whatever it asserted.
    /// </summary>
    public class ShieldTests : System.IDisposable
    {
        public void Dispose()
        {
            ScoreTests.LeaveMission();
        }

        [Fact]
        public void TheShieldKeepsItsHpBetweenRunsAndHealsOneHpEveryFourMinutes()
        {
            EngineHost.Reset();
            ScoreTests.LeaveMission();
            ValbezoGame.LoadGame();
            // Saved nine minutes ago at 50 HP gives two whole four-minute heals (50 to 52) and one
            // minute into the next, so about three minutes remain; the save and reload make these
            // the persisted values the manager reads.
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldHp", 50);
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldDate", DateTime.Now.AddMinutes(-9).Ticks.ToString());
            ValbezoGame.SaveGame();
            ValbezoGame.LoadGame();
            ScoreTests.FreshShop();

            new GameObject("Shield").AddComponent<ShieldManager>();
            EngineHost.Step(0.1f);
            Assert.Equal(52, ShieldManager.ShieldHp);
            Assert.True(Shop.kShopData["ArmorRepair"].DependenciesSatisfied());
            Assert.InRange(ShieldManager.TimeBeforeNextHeal.TotalMinutes, 2.9, 3.0);

            // The HP a mission ends with is written back to storage, and reloading the game shows
            // 99 was saved.
            ShieldManager.Instance.MissionIsOver(99);
            ValbezoGame.LoadGame();
            Assert.Equal(99, ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldHp", 0));
            // Repair fills the shield to 100 and stops the heal countdown; with the shield full,
            // the ArmorRepair entry no longer has its dependencies satisfied.
            ShieldManager.Instance.Repair();
            Assert.Equal(100, ShieldManager.ShieldHp);
            Assert.Equal(TimeSpan.Zero, ShieldManager.TimeBeforeNextHeal);
            Assert.False(Shop.kShopData["ArmorRepair"].DependenciesSatisfied());
        }

        [Fact]
        public void TheGaugeShowsTheShieldAndTheTutorialPopupWaitsForTheRepair()
        {
            EngineHost.Reset();
            ScoreTests.LeaveMission();
            ValbezoGame.LoadGame();
            // At 40 HP the gauge fills to 0.4 and the after-heal gauge one HP further, to 0.41.
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldHp", 40);
            ScoreTests.FreshShop();
            new GameObject("Shield").AddComponent<ShieldManager>();
            GameObject popupObject = new GameObject("ArmorPopup");
            // Kept inactive while its private references are set, so its start-up code sees them
            // once it is activated.
            popupObject.SetActive(false);
            PopupArmorPurchase popup = popupObject.AddComponent<PopupArmorPurchase>();
            UIButton ok = new GameObject("Ok").AddComponent<UIButton>();
            GameObject inApp = new GameObject("InApp"), tuto = new GameObject("Tuto");
            EngineHost.SetField(popup, "_buttonOk", ok);
            EngineHost.SetField(popup, "_tutoObject", tuto);
            EngineHost.SetField(popup, "_inAppObject", inApp);
            GameObject gaugeObject = new GameObject("Gauge");
            // Inactive for the same reason: the gauge starts only after all six fields below are
            // set.
            gaugeObject.SetActive(false);
            ShieldGaugeDisplayer gauge = gaugeObject.AddComponent<ShieldGaugeDisplayer>();
            UIFilledSprite hp = new GameObject("Hp").AddComponent<UIFilledSprite>();
            UIFilledSprite afterHeal = new GameObject("AfterHeal").AddComponent<UIFilledSprite>();
            UISprite warning = new GameObject("Warning").AddComponent<UISprite>();
            UILabel timer = new GameObject("Timer").AddComponent<UILabel>();
            GameObject repairButton = new GameObject("Repair");
            foreach (object[] field in new[] { new object[] { "_shieldHpGauge", hp }, new object[] { "_shieldHpGaugeAfterHeal", afterHeal }, new object[] { "_shieldWarning", new[] { warning } }, new object[] { "_shieldTimer", timer }, new object[] { "_shieldRepairPopupButton", repairButton.AddComponent<UIButtonMessage>() }, new object[] { "_shieldRepairPopup", popup } })
            {
                EngineHost.SetField(gauge, (string)field[0], field[1]);
            }
            gaugeObject.SetActive(true);
            EngineHost.Step(0.1f);

            Assert.Equal(0.4f, hp.fillAmount, 3);
            Assert.Equal(0.41f, afterHeal.fillAmount, 3);
            Assert.True(warning.enabled);
            Assert.StartsWith("0", timer.text);
            // Opening the popup from the gauge pauses the scene and offers the in-app part, not
            // the tutorial.
            EngineHost.Click(repairButton);
            Assert.True(popupObject.activeSelf && InGameScene.Paused && inApp.activeSelf);
            Assert.False(tuto.activeSelf);
            popup.OnBackActionCalled();

            // From the tutorial's brief, OK waits until the shield is repaired.
            PopupArmorPurchase.fakeBrief = new GameObject("Brief").AddComponent<BriefPanelBFF>();
            popup.ShowPopup(null);
            PopupArmorPurchase.fakeBrief = null;
            // Opened from the brief, the popup keeps the scene paused, hides the in-app part and
            // leaves OK disabled; UpdateSpecific re-evaluates it after the repair, and closing it
            // resumes the scene.
            Assert.True(InGameScene.Paused);
            Assert.False(inApp.activeSelf);
            Assert.False(ok.isEnabled);
            ShieldManager.Instance.Repair();
            popup.UpdateSpecific();
            popup.OnBackActionCalled();
            Assert.False(InGameScene.Paused);
            // One step lets the gauge redraw: full, no warning and an empty timer once nothing is
            // left to heal.
            EngineHost.Step(0.1f);
            Assert.Equal(1f, hp.fillAmount, 3);
            Assert.False(warning.enabled);
            Assert.Equal("", timer.text);
        }
    }
}
