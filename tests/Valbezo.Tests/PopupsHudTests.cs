using HUD.InGame;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class PopupsHudTests
    {
        // A popup as its prefab holds it: inactive, its fields set, one button per handler sending to the popup.
        static T Popup<T>(params object[] fields) where T : AbstractValbezoPopup
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T popup = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(popup, (string)fields[i], fields[i + 1]);
            }
            return popup;
        }

        static GameObject Button(Component popup, string handler)
        {
            GameObject go = new GameObject(handler);
            go.transform.parent = popup.transform;
            go.AddComponent<BoxCollider>();
            UIButtonMessage message = go.AddComponent<UIButtonMessage>();
            message.target = popup.gameObject;
            message.functionName = handler;
            return go;
        }

        static T Widget<T>(Component parent) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.parent = parent != null ? parent.transform : null;
            return go.AddComponent<T>();
        }

        class Receiver : MonoBehaviour
        {
            public string called;
            void Done() { called += "Done"; }
            void Quit() { called += "Quit"; }
            void Stay() { called += "Stay"; }
        }

        [Fact]
        public void PopupsQueueOneAtATimeDisableOtherCollidersAndRestorePause()
        {
            EngineHost.Reset();
            BoxCollider sceneButton = new GameObject("Play").AddComponent<BoxCollider>();
            SimpleTextPopup first = Popup<SimpleTextPopup>(), second = Popup<SimpleTextPopup>();
            foreach (SimpleTextPopup popup in new[] { first, second })
            {
                popup.titleLabel = Widget<UILabel>(popup);
                popup.descLabel = Widget<UILabel>(popup);
            }
            GameObject ok = Button(first, "OnClickOK");
            bool allDone = false;
            NotificationsManager.AllPopupAreFinished += () => allDone = true;

            NotificationsManager.AddPopup(first, null, new object[] { "TITLE_1", "DESC_1" });
            NotificationsManager.AddPopup(second, null, new object[] { "TITLE_2", "DESC_2" });
            Assert.True(first.gameObject.activeSelf && InGameScene.Paused);
            Assert.Equal("DESC_1", first.descLabel.text);
            Assert.False(second.gameObject.activeSelf);
            Assert.False(sceneButton.enabled);
            Assert.True(ok.GetComponent<BoxCollider>().enabled);

            EngineHost.Click(ok);
            Assert.False(first.gameObject.activeSelf);
            Assert.True(second.gameObject.activeSelf);
            Assert.Equal("TITLE_2", second.titleLabel.text);
            Assert.False(allDone);

            second.OnBackActionCalled();
            Assert.True(allDone && sceneButton.enabled);
            Assert.False(InGameScene.Paused);
        }

        [Fact]
        public void ConfirmPopupsCallTheirCallerBack()
        {
            EngineHost.Reset();
            Receiver caller = new GameObject("Caller").AddComponent<Receiver>();
            PopupConfirm confirm = Popup<PopupConfirm>("titleLabel", Widget<UILabel>(null), "descLabel", Widget<UILabel>(null));
            GameObject yes = Button(confirm, "OnClickYes");
            confirm.yesButton = yes.AddComponent<UIButtonMessage>();
            NotificationsManager.AddPopup(confirm, null, new object[] { "T", "D", caller.gameObject, "Done" });
            EngineHost.Click(yes);
            Assert.Equal("Done", caller.called);
            Assert.False(confirm.gameObject.activeSelf);

            PopupConfirmExitGame exit = Popup<PopupConfirmExitGame>("titleLabel", Widget<UILabel>(null), "descLabel", Widget<UILabel>(null));
            exit.args = new object[] { "T", "D", caller.gameObject, "Quit", "Stay" };
            exit.Show();
            exit.OnBackActionCalled();
            Assert.Equal("DoneStay", caller.called);
            Assert.False(exit.gameObject.activeSelf);
        }

        [Fact]
        public void MedalPopupShowsOnlyItsMedalAndAllowsOkAfterTheDelay()
        {
            EngineHost.Reset();
            Receiver caller = new GameObject("Caller").AddComponent<Receiver>();
            UISprite cross = Widget<UISprite>(null), star = Widget<UISprite>(null), aura = Widget<UISprite>(null);
            PopupMedalBFF medal = Popup<PopupMedalBFF>("titleLabel", Widget<UILabel>(null), "descLabel", Widget<UILabel>(null),
                "_serviceCross", cross, "_serviceStar", star, "_victoryAura", aura, "_timeBeforeAllowOk", 1f);
            GameObject ok = Button(medal, "OnClickOK");
            EngineHost.SetField(medal, "_buttonOkGameObject", ok);
            NotificationsManager.AddPopup(medal, null, new object[] { "E_MEDAL_SERVICE_STAR", false, caller.gameObject, "Done", "Kill 50" });
            Assert.True(star.gameObject.activeSelf);
            Assert.False(cross.gameObject.activeSelf || aura.gameObject.activeSelf || ok.activeSelf);
            EngineHost.Run(1.2f, 0.1f);
            EngineHost.Click(ok);
            Assert.Equal("Done", caller.called);
            Assert.False(medal.gameObject.activeSelf);
        }

        [Fact]
        public void TutorialCardPausesShowsTheInputHintAndDismissesAfterTheDelay()
        {
            EngineHost.Reset();
            Receiver caller = new GameObject("Caller").AddComponent<Receiver>();
            GameObject mouse = new GameObject("Mouse"), touch = new GameObject("Touch");
            PopupTutoBFF tuto = Popup<PopupTutoBFF>("_timeBeforeAllowOk", 1f, "_specificMouseInputChild", mouse, "_specificTouchInputChild", touch,
                "_target", caller.gameObject, "_targetFunctionName", "Done");
            GameObject ok = Button(tuto, "OnClickOK");
            EngineHost.SetField(tuto, "_buttonOk", ok.AddComponent<UIButton>());
            bool dismissed = false;
            tuto.OnDismiss += () => dismissed = true;
            tuto.Show();
            Assert.True(InGameScene.Paused && mouse.activeSelf);
            Assert.False(touch.activeSelf || ok.GetComponent<UIButton>().isEnabled);
            EngineHost.Run(1.2f, 0.1f);
            EngineHost.Click(ok);
            Assert.True(dismissed && !InGameScene.Paused);
            Assert.Equal("Done", caller.called);
        }

        [Fact]
        public void FloatingTextsShowOneAfterTheOther()
        {
            EngineHost.Reset();
            GameObject prefab = EngineHost.Prefab("FloatingText");
            prefab.AddComponent<UIPanel>();
            SkippableFloatingText text = prefab.AddComponent<SkippableFloatingText>();
            EngineHost.SetField(text, "_text", Widget<UILabel>(text));
            object[] durations = { "_moveInDuration", 0.5f, "_durationBeforeFade", 1f, "_fadeDuration", 0.5f, "_moveOutDuration", 0.5f };
            for (int i = 0; i < durations.Length; i += 2)
            {
                EngineHost.SetField(text, (string)durations[i], durations[i + 1]);
            }
            bool allDone = false;
            NotificationsManager.AllFloatingTextAreFinished += () => allDone = true;
            NotificationsManager.AddFloatingText(text, null, "FIRST");
            NotificationsManager.AddFloatingText(text, null, "SECOND");
            SkippableFloatingText[] shown = Object.FindObjectsOfType<SkippableFloatingText>();
            Assert.Single(shown);
            Assert.Equal("FIRST", shown[0].GetComponentInChildren<UILabel>().text);
            EngineHost.Run(2.2f, 0.1f);
            shown = Object.FindObjectsOfType<SkippableFloatingText>();
            Assert.Equal("SECOND", shown[0].GetComponentInChildren<UILabel>().text);
            Assert.False(allDone);
            EngineHost.Run(2.2f, 0.1f);
            Assert.Empty(Object.FindObjectsOfType<SkippableFloatingText>());
            Assert.True(allDone);
        }

        [Fact]
        public void InGameHudFollowsTheMissionEvents()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("HUD");
            go.SetActive(false);
            HUDInGameBFFControl hud = go.AddComponent<HUDInGameBFFControl>();
            GameObject intro = new GameObject("Intro"), warn = new GameObject("Warn"), circle = new GameObject("Circle"), reward = new GameObject("Reward");
            UILabel money = Widget<UILabel>(null), box = Widget<UILabel>(null), wave = Widget<UILabel>(null), timer = Widget<UILabel>(null);
            RescueFrameTimer rescue = Widget<RescueFrameTimer>(hud);
            EngineHost.SetField(rescue, "_timerLabel", timer);
            object[] fields = { "_moneyBoxAnchor", Widget<UIAnchor>(null), "_moneyBoxSpawnPoint", new GameObject("Spawn").transform, "_moneyBoxLabel", box, "_moneyLabel", money,
                "_introPopup", intro, "_introWaveLabel", wave, "_reloadWarnTimer", warn, "_reloadManagementCircle", circle, "_reloadReward", reward, "_rescueFrameTimer", rescue };
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(hud, (string)fields[i], fields[i + 1]);
            }
            go.SetActive(true);

            hud.AddMoney(10);
            hud.AddMoney(20);
            Assert.Equal("30", money.text);
            Assert.Equal("+20", box.text);
            hud.EnableIntroPopup(new Wave());
            hud.ActivateIntroPopup();
            Assert.True(intro.activeSelf);
            Assert.Equal("1", wave.text);
            hud.RescueFrameTimer.InitTimer(10);
            EngineHost.Run(3f, 0.1f);
            Assert.Equal(0f, box.alpha);
            Assert.False(intro.activeSelf);
            Assert.Equal("00:07", timer.text);

            hud.EnableReloadWarnTimer();
            hud.EnableReloadManagementCircle();
            Assert.True(circle.activeSelf && !warn.activeSelf);
            hud.EnableReloadReward();
            Assert.True(reward.activeSelf && !circle.activeSelf);
            hud.DisablePowerCircleAndRewardAreaTimer();
            hud.RescueFrameTimer.Hide();
            Assert.False(reward.activeSelf || rescue.gameObject.activeSelf);
        }
    }
}
