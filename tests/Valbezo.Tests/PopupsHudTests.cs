/*
 * Drives the game's popups, notification queues, floating texts, in-game HUD, top banner, tab bar
 * and narrative text through a test engine host. Each test starts with EngineHost.Reset, builds
 * components on bare GameObjects and fills their private fields by name. It then acts through
 * clicks, direct calls and timed steps, and checks labels, active flags, colliders, alpha values
 * and the pause flag. The helpers below build popups inactive with their fields set, add child
 * buttons whose UIButtonMessage sends a handler name to the popup, and create parented widgets.
 * Static state such as NotificationsManager events, InGameScene.Paused and the shop data is shared
 * between tests.
 */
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
            // Unity holds back Awake on an inactive object, so the popup's start-up sees the
            // fields that Set writes just after.
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T popup = go.AddComponent<T>();
            Set(popup, fields);
            return popup;
        }

        /// <summary>
        /// Reads the array as name/value pairs: even entries are field names and odd entries their
        /// values, so ("titleLabel", a, "descLabel", b) sets two fields. An odd count throws
        /// IndexOutOfRangeException on the last name, and a non-string name throws
        /// InvalidCastException.
        /// </summary>
        static void Set(Object target, object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
            }
        }

        /// <summary>
        /// The BoxCollider lets the queue's collider handling be checked on the popup's own button,
        /// and UIButtonMessage carries the handler name to the popup's GameObject.
        /// </summary>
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

        /// <summary>
        /// A null parent leaves the widget at the scene root, which suits labels handed to popups
        /// as fields rather than found among their children.
        /// </summary>
        static T Widget<T>(Component parent) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.parent = parent != null ? parent.transform : null;
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Each handler appends its own name, so called records which callbacks ran and in what
        /// order, for example "DoneStay" after a yes and then a back action.
        /// </summary>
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
            // A collider outside any popup; the queue is expected to disable it while a popup
            // shows and to enable it again once the last one closes.
            BoxCollider sceneButton = new GameObject("Play").AddComponent<BoxCollider>();
            SimpleTextPopup first = Popup<SimpleTextPopup>(), second = Popup<SimpleTextPopup>();
            foreach (SimpleTextPopup popup in new[] { first, second })
            {
                popup.titleLabel = Widget<UILabel>(popup);
                popup.descLabel = Widget<UILabel>(popup);
            }
            GameObject ok = Button(first, "OnClickOK");
            bool allDone = false;
            // A static event that must stay unfired until the second queued popup has closed.
            NotificationsManager.AllPopupAreFinished += () => allDone = true;

            // Args are title then description; the second popup waits inactive while the first
            // shows.
            NotificationsManager.AddPopup(first, null, new object[] { "TITLE_1", "DESC_1" });
            NotificationsManager.AddPopup(second, null, new object[] { "TITLE_2", "DESC_2" });
            Assert.True(first.gameObject.activeSelf && InGameScene.Paused);
            Assert.Equal("DESC_1", first.descLabel.text);
            Assert.False(second.gameObject.activeSelf);
            Assert.False(sceneButton.enabled);
            // The shown popup's own button collider stays enabled while the scene's collider is
            // off.
            Assert.True(ok.GetComponent<BoxCollider>().enabled);

            // Closing the first popup through its OK handler is expected to show the next one with
            // its own args.
            EngineHost.Click(ok);
            Assert.False(first.gameObject.activeSelf);
            Assert.True(second.gameObject.activeSelf);
            Assert.Equal("TITLE_2", second.titleLabel.text);
            Assert.False(allDone);

            // The back action closes the last popup, which should fire AllPopupAreFinished, enable
            // the scene collider again and clear the pause.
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
            // Confirm args are title, description, target object and the method name sent to it
            // when yes is clicked.
            NotificationsManager.AddPopup(confirm, null, new object[] { "T", "D", caller.gameObject, "Done" });
            EngineHost.Click(yes);
            Assert.Equal("Done", caller.called);
            Assert.False(confirm.gameObject.activeSelf);

            // This popup gets its target and _targetNoFunctionName by field and is shown directly,
            // not queued; its back action sends "Stay", so called grows from "Done" to "DoneStay".
            PopupConfirmExitGame exit = Popup<PopupConfirmExitGame>("titleLabel", Widget<UILabel>(null), "descLabel", Widget<UILabel>(null));
            exit._target = caller.gameObject;
            exit._targetNoFunctionName = "Stay";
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
            // The medal sprites and the 1 s wait before OK is allowed are private fields set by
            // name.
            PopupMedalBFF medal = Popup<PopupMedalBFF>("titleLabel", Widget<UILabel>(null), "descLabel", Widget<UILabel>(null),
                "_serviceCross", cross, "_serviceStar", star, "_victoryAura", aura, "_timeBeforeAllowOk", 1f);
            GameObject ok = Button(medal, "OnClickOK");
            EngineHost.SetField(medal, "_buttonOkGameObject", ok);
            // Args are a medal id, a flag, target, method name and a stat text; only the sprite
            // matching E_MEDAL_SERVICE_STAR is expected active, and the OK button starts hidden.
            NotificationsManager.AddPopup(medal, null, new object[] { "E_MEDAL_SERVICE_STAR", false, caller.gameObject, "Done", "Kill 50" });
            Assert.True(star.gameObject.activeSelf);
            Assert.False(cross.gameObject.activeSelf || aura.gameObject.activeSelf || ok.activeSelf);
            // Runs past the 1 s _timeBeforeAllowOk so that the OK click is accepted and sends
            // "Done".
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
            // The card receives its target and method by field, so it is shown with Show rather
            // than through the queue.
            PopupTutoBFF tuto = Popup<PopupTutoBFF>("_timeBeforeAllowOk", 1f, "_specificMouseInputChild", mouse, "_specificTouchInputChild", touch,
                "_target", caller.gameObject, "_targetFunctionName", "Done");
            GameObject ok = Button(tuto, "OnClickOK");
            EngineHost.SetField(tuto, "_buttonOk", ok.AddComponent<UIButton>());
            bool dismissed = false;
            tuto.OnDismiss += () => dismissed = true;
            tuto.Show();
            // Showing pauses the game; in this host the mouse hint is shown, the touch hint
            // hidden, and the OK button stays disabled until the delay ends.
            Assert.True(InGameScene.Paused && mouse.activeSelf);
            Assert.False(touch.activeSelf || ok.GetComponent<UIButton>().isEnabled);
            // After the delay OK dismisses the card, raises OnDismiss, clears the pause and sends
            // "Done" to the caller.
            EngineHost.Run(1.2f, 0.1f);
            EngineHost.Click(ok);
            Assert.True(dismissed && !InGameScene.Paused);
            Assert.Equal("Done", caller.called);

            // shown by path, its text taken from a content popup
            GameObject prefab = EngineHost.Prefab(PopupRessourceConstants.POPUP_TUTORIAL_BFF_PATH);
            // The component sits on the registered prefab so ShowPopup can build a card from the
            // path; the bare label and OK button give that card something to fill and to click.
            PopupTutoBFF card = prefab.AddComponent<PopupTutoBFF>();
            Widget<UILabel>(card);
            EngineHost.SetField(card, "_buttonOk", Button(card, "OnClickOK").AddComponent<UIButton>());
            SimpleTextPopup content = Popup<SimpleTextPopup>();
            Widget<UILabel>(content).text = "AUTO_FIRE";
            // Shows a card from the prefab path with caller and "Done" as its callback; its text
            // arrives afterwards through Resources and RefreshData.
            PopupTutoBFF.Instance.ShowPopup(PopupRessourceConstants.POPUP_TUTORIAL_BFF_PATH, PopupTutoBFF.EAnchor.E_MIDDLE, 0f, 0f, "Done", caller.gameObject, true);
            // The content popup's label text, "AUTO_FIRE", is expected to end up in the shown
            // card's label.
            PopupTutoBFF.Instance.Resources.SetData(PopupTutoBFF.CONTENT_ID, content);
            PopupTutoBFF.Instance.RefreshData();
            // Several PopupTutoBFF components exist by now, so the card to check is picked as the
            // active one.
            PopupTutoBFF shown = System.Array.Find(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf);
            Assert.Equal("AUTO_FIRE", shown.GetComponentInChildren<UILabel>().text);
            EngineHost.Step(0.1f);
            EngineHost.Click(shown.GetComponentInChildren<UIButton>().gameObject);
            EngineHost.Step(0.1f);
            // The second "Done" comes from this card closing.
            Assert.Equal("DoneDone", caller.called);
            // A Unity object converts to false once destroyed, so the card is expected gone after
            // the step.
            Assert.False(shown);
        }

        [Fact]
        public void TheCoverCardLinksToTheArmoryWhileTheMachineGunLacksPiercingBullets()
        {
            EngineHost.Reset();
            Receiver caller = new GameObject("Caller").AddComponent<Receiver>();
            PopupTutoCoverBFF card = Popup<PopupTutoCoverBFF>("_target", caller.gameObject, "_targetFunctionName", "Done");
            GameObject ok = Button(card, "OnClickOK"), armory = Button(card, "OnArmoryButton");
            EngineHost.SetField(card, "_buttonOk", ok.AddComponent<UIButton>());
            EngineHost.SetField(card, "_buttonPiercing", armory.AddComponent<UIButton>());
            // Args give caller and "Stay"; the armory link is expected visible and the game
            // paused.
            NotificationsManager.AddPopup(card, null, new object[] { caller.gameObject, "Stay" });
            Assert.True(armory.activeSelf && InGameScene.Paused);
            // The armory button is expected to send "Stay" first and then the card's own "Done",
            // giving "StayDone", and to close the card and clear the pause.
            EngineHost.Click(armory);
            Assert.Equal("StayDone", caller.called);
            Assert.False(card.gameObject.activeSelf || InGameScene.Paused);

            // kShopData is static and shared, so the owned count is set back to 0 once checked;
            // while one piercing item is owned, the card hides its armory link.
            ShopItem piercing = (ShopItem)Shop.kShopData["machinegun.E_PIERCING_BULLETS"];
            piercing.SetOwnedCount(1);
            card.Show();
            Assert.False(armory.activeSelf);
            piercing.SetOwnedCount(0);
            // Closes the card with OK so no popup is left shown.
            EngineHost.Step(0.1f);
            EngineHost.Click(ok);
        }

        [Fact]
        public void FloatingTextsShowOneAfterTheOther()
        {
            EngineHost.Reset();
            GameObject prefab = EngineHost.Prefab("FloatingText");
            prefab.AddComponent<UIPanel>();
            SkippableFloatingText text = prefab.AddComponent<SkippableFloatingText>();
            EngineHost.SetField(text, "_text", Widget<UILabel>(text));
            // Phase durations set by name in pairs; after 2.2 s of steps the first text is
            // expected gone with the second shown, and after another 2.2 s none remains.
            object[] durations = { "_moveInDuration", 0.5f, "_durationBeforeFade", 1f, "_fadeDuration", 0.5f, "_moveOutDuration", 0.5f };
            Set(text, durations);
            bool allDone = false;
            // A static event expected only after the last queued text.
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
            // Inactive so the HUD's start-up sees the fields set below.
            go.SetActive(false);
            HUDInGameBFFControl hud = go.AddComponent<HUDInGameBFFControl>();
            GameObject intro = new GameObject("Intro"), warn = new GameObject("Warn"), circle = new GameObject("Circle"), reward = new GameObject("Reward");
            UILabel money = Widget<UILabel>(null), box = Widget<UILabel>(null), wave = Widget<UILabel>(null), timer = Widget<UILabel>(null);
            RescueFrameTimer rescue = Widget<RescueFrameTimer>(hud);
            EngineHost.SetField(rescue, "_timerLabel", timer);
            // Name/value pairs; the rescue timer is a child of the HUD with its own label field
            // set above.
            object[] fields = { "_moneyBoxAnchor", Widget<UIAnchor>(null), "_moneyBoxSpawnPoint", new GameObject("Spawn").transform, "_moneyBoxLabel", box, "_moneyLabel", money,
                "_introPopup", intro, "_introWaveLabel", wave, "_reloadWarnTimer", warn, "_reloadManagementCircle", circle, "_reloadReward", reward, "_rescueFrameTimer", rescue };
            Set(hud, fields);
            go.SetActive(true);

            // The money label shows the running total 10 + 20 = 30, while the money box shows only
            // the last gain, "+20".
            hud.AddMoney(10);
            hud.AddMoney(20);
            Assert.Equal("30", money.text);
            Assert.Equal("+20", box.text);
            // A new Wave is expected to appear as wave "1" in the intro.
            hud.EnableIntroPopup(new Wave());
            hud.ActivateIntroPopup();
            Assert.True(intro.activeSelf);
            Assert.Equal("1", wave.text);
            // The timer starts at 10 s; after 3 s of steps it reads 10 − 3 = 7 as "00:07", the
            // money box has faded to alpha 0 and the intro has closed.
            hud.RescueFrameTimer.InitTimer(10);
            EngineHost.Run(3f, 0.1f);
            Assert.Equal(0f, box.alpha);
            Assert.False(intro.activeSelf);
            Assert.Equal("00:07", timer.text);

            // Each reload stage replaces the one before: the circle hides the warning timer, and
            // the reward hides the circle.
            hud.EnableReloadWarnTimer();
            hud.EnableReloadManagementCircle();
            Assert.True(circle.activeSelf && !warn.activeSelf);
            hud.EnableReloadReward();
            Assert.True(reward.activeSelf && !circle.activeSelf);
            hud.DisablePowerCircleAndRewardAreaTimer();
            hud.RescueFrameTimer.Hide();
            Assert.False(reward.activeSelf || rescue.gameObject.activeSelf);
        }

        [Fact]
        public void TopBannerAnimatesTheXpBarOverARankUpOpensTheCashPopupAndMakesRoomForTheAdBanner()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("TopBanner");
            go.SetActive(false);
            TopBannerScreenEvents banner = go.AddComponent<TopBannerScreenEvents>();
            Camera hud = Widget<Camera>(null);
            // The banner sits under the HUD camera, whose viewport height is checked against the
            // ad banner at the end.
            go.transform.parent = hud.transform;
            GameObject adSpace = EngineHost.Prefab("BannerAds");
            adSpace.AddComponent<TopBannerAdsBFF>();
            // Ads, saved game and shop data are loaded so the banner has money, XP and an ad space
            // to work with.
            Ads.Instance.InitAllAds();
            ValbezoGame.LoadGame();
            ScoreTests.FreshShop();
            UIFilledSprite bar = Widget<UIFilledSprite>(null);
            UISprite grade = Widget<UISprite>(null);
            SimpleTextPopup cash = Popup<SimpleTextPopup>("titleLabel", Widget<UILabel>(null), "descLabel", Widget<UILabel>(null));
            // fields[9] is the _xpWon label and fields[11] the labelGrade label, both read back
            // below.
            object[] fields = { "_xpBar", bar, "_gradeSprite", grade, "_xpStats", Widget<UILabel>(null), "_xpLevelThreshold", Widget<UILabel>(null), "_xpWon", Widget<UILabel>(null),
                "labelGrade", Widget<UILabel>(null), "popupDollar", cash, "refAnchorForPopup", Widget<UIAnchor>(null), "_LabelMoney", Widget<UILabel>(null), "_bannerAds", adSpace };
            Set(banner, fields);
            go.SetActive(true);
            int finished = 0;
            banner.XpAnimationFinished += () => finished++;
            Assert.Equal(0f, bar.fillAmount);
            Shop.Instance.AddMoney(250);
            Assert.Equal(Shop.Instance.Money.ToString(), banner._LabelMoney.text);
            // GetLevelInfo(1750) is expected to leave the bar half full after its 1 s animation.
            banner.ManageXp(ScoreManager.GetLevelInfo(1750));
            banner.DisplayXPAnimation();
            EngineHost.Run(1f, 0.1f);
            Assert.Equal(0.5f, bar.fillAmount, 3);
            // Going from 1750 to 5875 XP crosses into rank 2: _xpWon shows 5875 − 1750 = 4125 as
            // "+4125", the grade label and sprite switch to rank 2, and the bar ends a quarter
            // full.
            banner.ManageXp(ScoreManager.GetLevelInfo(5875));
            banner.DisplayXPAnimation();
            // XpAnimationFinished has fired once after these 0.5 s and a second time after another
            // 1 s.
            EngineHost.Run(0.5f, 0.1f);
            Assert.Equal(1, finished);
            EngineHost.Run(1f, 0.1f);
            Assert.Equal(2, finished);
            Assert.Equal(0.25f, bar.fillAmount, 3);
            Assert.Equal("+4125", ((UILabel)fields[9]).text);
            Assert.Equal("T_RANK_2", ((UILabel)fields[11]).text);
            Assert.Equal("rank_2", grade.spriteName);

            // The cash popup takes title and description from args set before CashClick shows it;
            // its back action closes it.
            cash.args = new object[] { "CASH", "BUY" };
            banner.SendMessage("CashClick");
            Assert.True(cash.gameObject.activeSelf);
            cash.OnBackActionCalled();

            // The ad space made from the banner's prefab keeps the HUD camera below the shown banner.
            Assert.Equal(0.9f, hud.rect.height, 3);
            // With the ad banner hidden, the camera is expected back at full height after a step.
            Ads.Instance.HideBanner();
            EngineHost.Step(0.1f);
            Assert.Equal(1f, hud.rect.height, 3);
            Ads.Instance.ShowBanner("TopBanner");
            EngineHost.Step(0.1f);
            // With the top banner inactive, showing the ad banner leaves the camera at full
            // height.
            go.SetActive(false);
            Assert.Equal(1f, hud.rect.height, 3);
            Ads.Instance.HideBanner();
        }

        [Fact]
        public void TabBarKeepsOneCurrentTabAndPageDotsFollowThePanel()
        {
            EngineHost.Reset();
            GameObject bar = new GameObject("TabBar");
            TabManagerBFF tabs = bar.AddComponent<TabManagerBFF>();
            TabButtonBFF[] buttons = new TabButtonBFF[3];
            string[] names = { "Map", "Armory", "Shop" };
            for (int i = 0; i < 3; i++)
            {
                GameObject tab = new GameObject(names[i]);
                tab.transform.parent = bar.transform;
                tab.AddComponent<BoxCollider>();
                tab.AddComponent<UIButton>();
                buttons[i] = tab.AddComponent<TabButtonBFF>();
            }
            // One step lets the new tab components start before the tab calls.
            EngineHost.Step(0.1f);
            tabs.SetCurrentTabButton("Map");
            // Clicking Armory makes it current and turns Map back to clickable; clicking the
            // disabled Shop tab leaves its collider off and Armory still current.
            tabs.DisableTabButtonByName("Shop");
            EngineHost.Click(buttons[1].gameObject);
            Assert.Equal(TabButtonBFF.EButtonState.E_CLICKABLE, buttons[0].State);
            Assert.Equal(TabButtonBFF.EButtonState.E_CURRENT, buttons[1].State);
            EngineHost.Click(buttons[2].gameObject);
            Assert.False(buttons[2].GetComponent<BoxCollider>().enabled);
            Assert.Equal(TabButtonBFF.EButtonState.E_CURRENT, buttons[1].State);

            // Deactivated so the badge component's fields are set before it first enables;
            // activating it again makes it read the new tags.
            buttons[1].gameObject.SetActive(false);
            UISprite newBadge = Widget<UISprite>(null), promoBadge = Widget<UISprite>(null);
            TabButtonNewItemsOrPromoBFF badges = buttons[1].gameObject.AddComponent<TabButtonNewItemsOrPromoBFF>();
            Set(badges, new object[] { "_shopItems", new System.Collections.Generic.List<string> { "CoinsDoubler" }, "_menu", "ARMORY",
                "_displayedSpriteNewItem", newBadge, "_displayedSpritePromo", promoBadge });
            // With tags for the listed shop item and the "ARMORY" menu, the new-items badge is
            // expected shown and the promo badge hidden; VisitMenu then hides the new-items badge.
            PlayerProfile.Instance.AddNewTag("CoinsDoubler");
            PlayerProfile.Instance.AddNewTag("ARMORY");
            buttons[1].gameObject.SetActive(true);
            Assert.True(newBadge.gameObject.activeSelf);
            Assert.False(promoBadge.gameObject.activeSelf);
            badges.VisitMenu();
            Assert.False(newBadge.gameObject.activeSelf);

            UIPanel panel = new GameObject("Pages").AddComponent<UIPanel>();
            // Three pages in a grid of 400-unit cells are expected to give three dots, 20 units
            // apart, after a step, with the first at full alpha.
            UIGrid pages = Widget<UIGrid>(panel);
            pages.cellWidth = 400f;
            for (int i = 0; i < 3; i++)
            {
                new GameObject("Page" + i).transform.parent = pages.transform;
            }
            SlidingPanelPagedButtons dots = new GameObject("Dots").AddComponent<SlidingPanelPagedButtons>();
            EngineHost.SetField(dots, "_refPanelForDots", panel);
            EngineHost.SetField(dots, "_horizontalSpacing", 20f);
            EngineHost.Step(0.1f);
            UISprite[] sprites = dots.GetComponentsInChildren<UISprite>();
            Assert.Equal(3, sprites.Length);
            Assert.Equal(1f, sprites[0].alpha);
            // A clip centre at x 790 is next to the third page's 2 × 400 = 800, so the third dot
            // is expected at full alpha and the first at half.
            panel.clipRange = new Vector4(790f, 0f, 400f, 300f);
            EngineHost.Step(0.1f);
            Assert.Equal(0.5f, sprites[0].alpha);
            Assert.Equal(1f, sprites[2].alpha);
        }

        [Fact]
        public void NarrativeTextFadesInAtOnceOrAfterItsDelayAndHides()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("Narrative");
            // Inactive so _label is set before start-up.
            go.SetActive(false);
            NarrativeText narrative = go.AddComponent<NarrativeText>();
            UILabel label = Widget<UILabel>(narrative);
            Set(narrative, new object[] { "_label", label });
            go.SetActive(true);
            // A permanent text fades in at once: after 1.1 s the label shows its text at full
            // alpha.
            narrative.SetIsPermanent(true);
            narrative.SetText("TUTO_DEFEND");
            narrative.StartAnim();
            EngineHost.Run(1.1f, 0.1f);
            Assert.Equal("TUTO_DEFEND", label.text);
            Assert.Equal(1f, label.alpha);

            // Alpha is reset to 0 so the next fade can be seen; a text with a 2 s duration is
            // still at 0 after 1 s and at full alpha after another 2.2 s.
            label.alpha = 0f;
            narrative.SetIsPermanent(false);
            narrative.SetDuration(2f);
            narrative.StartAnim();
            EngineHost.Run(1f, 0.1f);
            Assert.Equal(0f, label.alpha);
            EngineHost.Run(2.2f, 0.1f);
            Assert.Equal(1f, label.alpha);
            // Hide deactivates the text's GameObject.
            narrative.Hide();
            Assert.False(go.activeSelf);
        }
    }
}
