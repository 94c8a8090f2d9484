using System.Reflection;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class TutorialsTests
    {
        const BindingFlags kAny = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        // The mission scene of MissionTests (a bunker, a spawn point, a pool of troopers, two waves) with a camera
        // rig and the scene's highlighter, or a bare scene.
        static Bunker Scene(bool mission)
        {
            Bunker bunker = null;
            if (mission)
            {
                MethodInfo scene = typeof(MissionTests).GetMethod("MissionScene", kAny);
                bunker = (Bunker)scene.Invoke(null, System.Array.ConvertAll(scene.GetParameters(), p => p.HasDefaultValue ? p.DefaultValue : 1000));
            }
            else
            {
                EngineHost.Reset();
                InGameScene.WillExitInGameScene();
                InGameScene.HasExitedInGameScene();
            }
            NotificationsManager.Clear();
            Boot.SetState(ETactileState.E_RUNNING);
            GameObject rig = new GameObject("CameraRig");
            new GameObject("Camera").AddComponent<Camera>().transform.parent = rig.transform;
            rig.AddComponent<CameraController>();
            new GameObject("Downlight").AddComponent<SceneDownlight>();
            return bunker;
        }

        // A tutorial (or any component) as the scene holds it: its fields set, a narrative text info made from a
        // loc id, a popup made from its name.
        static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            go.SetActive(false);
            T component = go.AddComponent<T>();
            if (component is TutoManager)
            {
                GameObject narrative = new GameObject("NarrativeText");
                narrative.SetActive(false);
                UILabel label = new GameObject("Label").AddComponent<UILabel>();
                label.transform.parent = narrative.transform;
                EngineHost.SetField(narrative.AddComponent<NarrativeText>(), "_label", label);
                EngineHost.SetField(component, "_narrativeTextPrefab", narrative.GetComponent<NarrativeText>());
            }
            for (int i = 0; i < fields.Length; i += 2)
            {
                FieldInfo field = typeof(T).GetField((string)fields[i], kAny);
                object value = fields[i + 1];
                if (value is string && typeof(PopupTutoBFF).IsAssignableFrom(field.FieldType))
                    value = Popup((string)value);
                else if (value is string && field.FieldType != typeof(string))
                {
                    object info = System.Activator.CreateInstance(field.FieldType);
                    field.FieldType.GetField("locId").SetValue(info, value);
                    value = info;
                }
                EngineHost.SetField(component, (string)fields[i], value);
            }
            go.SetActive(true);
            return component;
        }

        static PopupTutoBFF Popup(string name)
        {
            PopupTutoBFF popup = Add<PopupTutoBFF>(new GameObject(name));
            GameObject ok = new GameObject("Ok");
            ok.transform.parent = popup.transform;
            ok.AddComponent<BoxCollider>();
            UIButtonMessage message = ok.AddComponent<UIButtonMessage>();
            message.target = popup.gameObject;
            message.functionName = "OnClickOK";
            EngineHost.SetField(popup, "_buttonOk", ok.AddComponent<UIButton>());
            popup.gameObject.SetActive(false);
            return popup;
        }

        // The popup shown now (by name), dismissed with its OK button.
        static string Dismiss()
        {
            EngineHost.Step(0.1f);
            PopupTutoBFF shown = System.Array.Find(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf);
            EngineHost.Click(shown.GetComponentInChildren<UIButton>().gameObject);
            return shown.name;
        }

        // The narrative text on screen.
        static string Said(TutoManager tuto)
        {
            NarrativeText text = (NarrativeText)typeof(TutoManager).GetField("_localNarrativeText", kAny).GetValue(tuto);
            return text != null && text.gameObject.activeSelf ? text.GetComponentInChildren<UILabel>(true).text : null;
        }

        [Fact]
        public void GoodByShowsItsTextTenSecondsHidesItDuringPauseThenGoesBackToTheLogo()
        {
            Scene(false);
            TutoGoodBy tuto = Add<TutoGoodBy>(new GameObject("TutoGoodBy"), "_narrativeTextGoodBy", "TUTO_GOOD_BY");
            EngineHost.Step(0.1f);
            Assert.Equal(tuto, InGameScene.Instance.TutoManagerInstance);
            InGameScene.Instance.SceneIsReady();
            Assert.Equal("TUTO_GOOD_BY", Said(tuto));

            tuto.shouldHideNarrativeAtPause = true;
            InGameScene.Pause();
            Assert.Null(Said(tuto));
            InGameScene.Resume();
            Assert.Equal("TUTO_GOOD_BY", Said(tuto));
            EngineHost.Run(9.5f, 0.1f);
            Assert.Equal("TUTO_GOOD_BY", Said(tuto));
            EngineHost.Run(1f, 0.1f);
            Assert.Equal("SCENE_LOGO", Application.loadedLevelName);
        }

        [Fact]
        public void MachineGunShowsBernardOnceThenTheGunUntilItStopsAndFadesToThePendingTrainingOrTheGame()
        {
            GameData.GetInstance().launchTutoMission1 = true;
            foreach (string next in new[] { "SCENE_TUTO_INTRO", "InGameScene" })
            {
                Scene(false);
                Add<WeaponWheelData>(new GameObject("Wheel"));
                UISlider cooling = new GameObject("Cooling").AddComponent<UISlider>();
                Add<WeaponInstantiator>(new GameObject("Weapons"), "textureCooling", cooling);
                TutoMachineGun tuto = Add<TutoMachineGun>(new GameObject("TutoMachineGun"), "_timeBeforePopupBernarLaGachette", 1f,
                    "_popupBernardLaGachette", "BERNARD", "_timeBeforePopupTutoMachineGun", 1f, "_popupTutoMachineGun", "MACHINE_GUN",
                    "_narrativeTextMachineGun", "TUTO_MG", "_narrativeTextDragMachineGun", "TUTO_DRAG", "_narrativeTextMachineGunStopped", "TUTO_STOPPED",
                    "_timeBeforeFirstWaveOrGoodBy", 2f);
                EngineHost.Step(0.1f);
                InGameScene.Instance.SceneIsReady();
                EngineHost.Run(1.1f, 0.1f);
                if (next == "SCENE_TUTO_INTRO")
                {
                    Assert.Equal("BERNARD", Dismiss());
                    EngineHost.Run(1.1f, 0.1f);
                }
                Assert.Equal("MACHINE_GUN", Dismiss());
                Assert.Equal("TUTO_MG", Said(tuto));
                EngineHost.Run(1.1f, 0.1f);
                Assert.Equal("TUTO_DRAG", Said(tuto));
                cooling.value = 0f;
                EngineHost.Step(0.1f);
                Assert.Equal("TUTO_STOPPED", Said(tuto));
                EngineHost.Run(2.1f, 0.1f);
                Assert.Equal(next, Application.loadedLevelName);
                GameData.GetInstance().launchTutoMission1 = false;
            }
        }

        static PopupTutoBFF Labelled(string name)
        {
            PopupTutoBFF popup = Popup(name);
            new GameObject("Label").AddComponent<UILabel>().transform.parent = popup.transform;
            return popup;
        }

        [Fact]
        public void AutoFireShowsItsCardAfterTheDelayAndTurnsAutoFireOnOnceSeen()
        {
            Scene(false);
            EngineHost.RegisterResource(PopupRessourceConstants.POPUP_TUTORIAL_BFF_PATH, Labelled("CARD").gameObject);
            TutoAutoFire tuto = Add<TutoAutoFire>(new GameObject("TutoAutoFire"), "_popupTutoAutoFire", Labelled("CONTENT"), "_narrativeText", "TUTO_AUTO_FIRE");
            FieldInfo autoFire = typeof(InGameInputController).GetField("_autoFireOverridden", kAny);
            EngineHost.Step(0.1f);
            InGameScene.Instance.SceneIsReady();
            EngineHost.Run(3.9f, 0.1f);
            Assert.Null(System.Array.Find(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf));
            EngineHost.Run(0.2f, 0.1f);
            PopupTutoBFF card = System.Array.Find(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf);
            Assert.Equal("TUTO_AUTO_FIRE", card.GetComponentInChildren<UILabel>().text);
            Assert.False((bool)autoFire.GetValue(null));
            Dismiss();
            Assert.True((bool)autoFire.GetValue(null));
            autoFire.SetValue(null, false);
        }

        static void RunUntil(System.Func<bool> condition, float seconds)
        {
            for (float t = 0; t < seconds && !condition(); t += 0.1f)
                EngineHost.Step(0.1f);
            Assert.True(condition());
        }

        static bool Shown(string popup)
        {
            return System.Array.Exists(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf && p.name == popup);
        }

        [Fact]
        public void CoverWaitsForTheWavesTheInstantiatorStartsThenHighlightsTheFirstSoldierAndExplainsCover()
        {
            Scene(true);
            Add<TutoInstantiator>(new GameObject("TutoInstantiator"));
            TutoCover tuto = Add<TutoCover>(new GameObject("TutoCover"), "_timeBeforeCoverPopup", 1f, "_popupTutoCover", "COVER",
                "_narrativeTextCover", "TUTO_COVER", "_highlightedZoneSize", 3f, "_timeBeforeRemovingHighlight", 2f, "_timeBeforeLaunchingFirstWave", 1f);
            System.Collections.Generic.HashSet<GameObject> highlighted = (System.Collections.Generic.HashSet<GameObject>)typeof(SceneDownlight).GetField("_highlightedObjects", kAny).GetValue(SceneDownlight.Instance);
            EngineHost.Run(4.5f, 0.1f);
            Assert.True(InGameScene.IsSceneReady);
            Assert.Empty(Object.FindObjectsOfType<Character>());
            RunUntil(() => Object.FindObjectsOfType<Character>().Length == 1, 3f);
            Character soldier = Object.FindObjectOfType<Character>();
            RunUntil(() => Shown("COVER"), 3f);
            Assert.Contains(soldier.gameObject, highlighted);
            Assert.Equal(soldier.transform.position.x, CameraController.Instance.transform.position.x, 1);
            Dismiss();
            Assert.Equal("TUTO_COVER", Said(tuto));
            EngineHost.Run(2.1f, 0.1f);
            Assert.Empty(highlighted);
            EngineHost.Run(1f, 0.1f);
            Assert.Null(Said(tuto));
            InGameScene.WillExitInGameScene();
        }

        [Fact]
        public void DedeLaBraiseHoldsTheFirstWaveOnceAndCameraMovesCallAirSupportThenEndTheTask()
        {
            DamageProperties kill = new DamageProperties();
            kill.damageAmount = 100;
            bool? victory = null;
            WaveManager.MissionHasFinished finished = (v, d) => victory = v;
            WaveManager.MissionHasFinishedEvent += finished;
            foreach (bool firstTime in new[] { true, false })
            {
                Scene(true);
                TutoDedeLaBraise prefab = Add<TutoDedeLaBraise>(EngineHost.Prefab("TutoDedeLaBraise"), "_timeBeforePopupTutoDedeLaBraise", 1f,
                    "_popupTutoDedeLaBraise", Popup("DEDE"), "_popupTutoAirSupportIncoming", Popup("AIR_SUPPORT"));
                Add<WindowControlWeapon>(new GameObject("Window"), "_tutoDedeLaBraisePrefab", prefab);
                Add<TutoInstantiator>(new GameObject("TutoInstantiator"), "_forceTuto", true);
                EngineHost.Run(5.5f, 0.1f);
                Assert.Equal(!firstTime, Object.FindObjectsOfType<Character>().Length > 0);
                if (firstTime)
                {
                    RunUntil(() => Shown("DEDE"), 1f);
                    Assert.Equal(ETactileState.E_LOCK, Boot.TactileState);
                    Dismiss();
                    Assert.Equal(ETactileState.E_RUNNING, Boot.TactileState);
                    RunUntil(() => Object.FindObjectsOfType<Character>().Length == 1, 3f);
                }
            }
            CameraController.Instance.MoveTo(new Vector3(0, 0, 10));
            RunUntil(() => Shown("AIR_SUPPORT"), 3f);
            Dismiss();
            Object.FindObjectOfType<Character>().Hit(kill);
            RunUntil(() => WaveManager.Instance.EndIsNigh(), 5f);
            Assert.Null(victory);
            CameraController.Instance.MoveTo(new Vector3(0, 0, 20));
            RunUntil(() => victory != null, 5f);
            Assert.True(victory);
            WaveManager.MissionHasFinishedEvent -= finished;
            InGameScene.WillExitInGameScene();
        }

        [Fact]
        public void TheResultScreenOfATrainingMissionLeadsToItsConclusion()
        {
            Scene(false);
            Add<TutoVisibilityAndDestructible>(new GameObject("TutoVisibilityAndDestructible"));
            ResultPanelBFF result = Add<ResultPanelBFF>(new GameObject("ResultPanel"));
            EngineHost.Step(0.1f);
            result.SendMessage("OnActionClick");
            EngineHost.Step(0.1f);
            Assert.Equal("SCENE_TUTO1_CONCLUSION", Application.loadedLevelName);
        }

        [Fact]
        public void ThirdMissionStartsTheBunkerDamagedThenAirSupportThenTheTankOnceNoEnemyIsLeft()
        {
            Bunker bunker = Scene(true);
            TutoThirdMission tuto = Add<TutoThirdMission>(new GameObject("TutoThirdMission"), "_bunkerStartHitPointRatio", 0.5f, "_popupTutoAirSupport", "AIR",
                "_narrativeTextAirSupport", "TUTO_AIR", "_narrativeTextTank", "TUTO_TANK", "_timeToWaitBeforeMoveToTank", 10f);
            EngineHost.Step(0.1f);
            Assert.Equal(500, bunker.hitPointProperties.CurrentHitPoints);
            RunUntil(() => Shown("AIR"), 1.5f);
            Dismiss();
            Assert.Equal("TUTO_AIR", Said(tuto));
            EngineHost.Run(1.1f, 0.1f);
            Assert.Equal("TUTO_TANK", Said(tuto));
            InGameScene.WillExitInGameScene();
        }
    }
}
