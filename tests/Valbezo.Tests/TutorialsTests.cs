/*
 * Plays each training tutorial in a scene built in code and checks, frame by frame, which popup is
 * shown, which narrative text is on screen and which scene is loaded next. Scene builds either
 * MissionTests' mission scene or a bare one, then adds a camera rig and the highlighter. Add wires
 * a component through its private fields while its object is inactive, and gives a tutorial
 * default popups and texts named after its fields. Dismiss, Said, Shown and RunUntil drive and
 * observe the run in 0.1 s steps, while Kill, Hit and Raise act for the player.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class TutorialsTests
    {
        /// <summary>
        /// With these flags, field lookups in this class find private, public, static and instance
        /// members alike.
        /// </summary>
        const BindingFlags kAny = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        // The mission scene of MissionTests (a bunker, a spawn point, a pool of troopers, two waves) with a camera
        // rig and the scene's highlighter, or a bare scene.
        static Bunker Scene(bool mission, int waves = 1)
        {
            Bunker bunker = null;
            if (mission)
            {
                // MissionScene is reached by reflection; each parameter gets waves if it is named
                // victoryAmount, its default if it has one, and 1000 otherwise.
                MethodInfo scene = typeof(MissionTests).GetMethod("MissionScene", kAny);
                bunker = (Bunker)scene.Invoke(null, System.Array.ConvertAll(scene.GetParameters(), p => p.Name == "victoryAmount" ? waves : p.HasDefaultValue ? p.DefaultValue : 1000));
            }
            else
            {
                // A bare scene resets the engine and runs both exit hooks, so no in-game scene
                // state is left from an earlier test.
                EngineHost.Reset();
                InGameScene.WillExitInGameScene();
                InGameScene.HasExitedInGameScene();
            }
            NotificationsManager.Clear();
            // Touch input starts as running; the DedeLaBraise test checks that its popup locks it
            // and that dismissing it unlocks it.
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
            // The object is inactive while fields are set, so the component's start-up code sees
            // them once the object is reactivated at the end.
            go.SetActive(false);
            T component = go.AddComponent<T>();
            if (component is TutoManager)
            {
                // Every tutorial gets a narrative text prefab whose label Said later reads.
                GameObject narrative = new GameObject("NarrativeText");
                narrative.SetActive(false);
                UILabel label = new GameObject("Label").AddComponent<UILabel>();
                label.transform.parent = narrative.transform;
                EngineHost.SetField(narrative.AddComponent<NarrativeText>(), "_label", label);
                EngineHost.SetField(component, "_narrativeTextPrefab", narrative.GetComponent<NarrativeText>());
                // Popups and texts not given are named after their fields ("_popupTutoTank" is "Tank").
                fields = typeof(T).GetFields(kAny).Where(f => f.FieldType.IsAssignableFrom(typeof(PopupTutoBFF)) || f.FieldType.Name == "NarrativeTextInfo")
                    .SelectMany(f => new object[] { f.Name, f.Name.Replace("_popupTuto", "").Replace("_narrativeText", "") }).Concat(fields).ToArray();
            }
            // Derived pairs come before the caller's, so a field the caller also names is set
            // twice and keeps the caller's value.
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Each pair is a field name and its value; a name missing from T makes GetField
                // return null and the lines below throw.
                FieldInfo field = typeof(T).GetField((string)fields[i], kAny);
                // A null value becomes a new instance of the field's type.
                object value = fields[i + 1] ?? System.Activator.CreateInstance(field.FieldType);
                // A string for a popup field becomes a popup of that name. A string for any other
                // non-string field becomes an info object with locId set to it. For example,
                // "_narrativeText" with "TUTO_AUTO_FIRE" makes the AutoFire card's label read
                // TUTO_AUTO_FIRE.
                if (value is string && field.FieldType.IsAssignableFrom(typeof(PopupTutoBFF)))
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
            // The collider makes the OK button clickable, and its message calls OnClickOK on the
            // popup.
            ok.AddComponent<BoxCollider>();
            UIButtonMessage message = ok.AddComponent<UIButtonMessage>();
            message.target = popup.gameObject;
            message.functionName = "OnClickOK";
            EngineHost.SetField(popup, "_buttonOk", ok.AddComponent<UIButton>());
            // Hidden until its tutorial shows it; Dismiss and Shown look at active popups only.
            popup.gameObject.SetActive(false);
            return popup;
        }

        // The popup shown now (by name), dismissed with its OK button.
        static string Dismiss()
        {
            EngineHost.Step(0.1f);
            PopupTutoBFF shown = null;
            // Waits up to 4 s for any active popup; if none appears the assertion in RunUntil
            // fails.
            RunUntil(() => (shown = System.Array.Find(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf)) != null, 4f);
            EngineHost.Click(shown.GetComponentInChildren<UIButton>().gameObject);
            return shown.name;
        }

        // The narrative text on screen.
        static string Said(TutoManager tuto)
        {
            // Reads the tutorial's private _localNarrativeText: null when there is none or it is
            // hidden, otherwise its label text, which is the loc id it was given.
            NarrativeText text = (NarrativeText)typeof(TutoManager).GetField("_localNarrativeText", kAny).GetValue(tuto);
            return text != null && text.gameObject.activeSelf ? text.GetComponentInChildren<UILabel>(true).text : null;
        }

        [Fact]
        public void GoodByShowsItsTextTenSecondsHidesItDuringPauseThenGoesBackToTheLogo()
        {
            Scene(false);
            TutoGoodBy tuto = Add<TutoGoodBy>(new GameObject("TutoGoodBy"));
            EngineHost.Step(0.1f);
            // One frame registers the tutorial as the scene's TutoManagerInstance; its text
            // appears only once SceneIsReady is called.
            Assert.Equal(tuto, InGameScene.Instance.TutoManagerInstance);
            InGameScene.Instance.SceneIsReady();
            Assert.Equal("GoodBy", Said(tuto));

            // With shouldHideNarrativeAtPause set, Pause hides the text and Resume shows it again.
            tuto.shouldHideNarrativeAtPause = true;
            InGameScene.Pause();
            Assert.Null(Said(tuto));
            InGameScene.Resume();
            Assert.Equal("GoodBy", Said(tuto));
            // The text is still up after about 9.6 s of frames; one more second, past ten, loads
            // the logo scene.
            EngineHost.Run(9.5f, 0.1f);
            Assert.Equal("GoodBy", Said(tuto));
            EngineHost.Run(1f, 0.1f);
            Assert.Equal("SCENE_LOGO", Application.loadedLevelName);
        }

        [Fact]
        public void MachineGunShowsBernardOnceThenTheGunUntilItStopsAndFadesToThePendingTrainingOrTheGame()
        {
            // In the first pass launchTutoMission1 is set: Bernard's popup comes first and
            // SCENE_TUTO_INTRO last. The flag is cleared at the end of that pass, so the second
            // pass skips Bernard and goes on to InGameScene.
            GameData.GetInstance().launchTutoMission1 = true;
            foreach (string next in new[] { "SCENE_TUTO_INTRO", "InGameScene" })
            {
                Scene(false);
                Add<WeaponWheelData>(new GameObject("Wheel"));
                UISlider cooling = new GameObject("Cooling").AddComponent<UISlider>();
                Add<WeaponInstantiator>(new GameObject("Weapons"), "textureCooling", cooling);
                TutoMachineGun tuto = Add<TutoMachineGun>(new GameObject("TutoMachineGun"), "_timeBeforePopupBernarLaGachette", 1f,
                    "_popupBernardLaGachette", "BERNARD", "_timeBeforePopupTutoMachineGun", 1f,
                    "_timeBeforeFirstWaveOrGoodBy", 2f);
                EngineHost.Step(0.1f);
                InGameScene.Instance.SceneIsReady();
                // 1.1 s passes the 1 s delay before the first popup.
                EngineHost.Run(1.1f, 0.1f);
                if (next == "SCENE_TUTO_INTRO")
                {
                    Assert.Equal("BERNARD", Dismiss());
                    EngineHost.Run(1.1f, 0.1f);
                }
                Assert.Equal("MachineGun", Dismiss());
                Assert.Equal("MachineGun", Said(tuto));
                EngineHost.Run(1.1f, 0.1f);
                Assert.Equal("DragMachineGun", Said(tuto));
                // The cooling slider at 0 is read as the gun having stopped.
                cooling.value = 0f;
                EngineHost.Step(0.1f);
                Assert.Equal("MachineGunStopped", Said(tuto));
                // 2.1 s passes the 2 s delay before the next scene.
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
            // The card is loaded from the registered resource path, and its label gets the
            // tutorial's narrative text; the content popup is given directly.
            EngineHost.RegisterResource(PopupRessourceConstants.POPUP_TUTORIAL_BFF_PATH, Labelled("CARD").gameObject);
            TutoAutoFire tuto = Add<TutoAutoFire>(new GameObject("TutoAutoFire"), "_popupTutoAutoFire", Labelled("CONTENT"), "_narrativeText", "TUTO_AUTO_FIRE");
            FieldInfo autoFire = typeof(InGameInputController).GetField("_autoFireOverridden", kAny);
            EngineHost.Step(0.1f);
            InGameScene.Instance.SceneIsReady();
            // Nothing is shown after 3.9 s and the card is up after 4.1 s, so it appears about
            // four seconds after the scene is ready.
            EngineHost.Run(3.9f, 0.1f);
            Assert.Null(System.Array.Find(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf));
            EngineHost.Run(0.2f, 0.1f);
            PopupTutoBFF card = System.Array.Find(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf);
            Assert.Equal("TUTO_AUTO_FIRE", card.GetComponentInChildren<UILabel>().text);
            // Auto fire stays off while the card is up and turns on once it is dismissed; the
            // static flag is put back so later tests start without it.
            Assert.False((bool)autoFire.GetValue(null));
            Dismiss();
            Assert.True((bool)autoFire.GetValue(null));
            autoFire.SetValue(null, false);
        }

        static void RunUntil(System.Func<bool> condition, float seconds)
        {
            // Steps 0.1 s at a time until the condition holds or the time runs out, then asserts
            // it; a 4 s wait allows about 40 steps.
            for (float t = 0; t < seconds && !condition(); t += 0.1f)
                EngineHost.Step(0.1f);
            Assert.True(condition());
        }

        static bool Shown(string popup)
        {
            // True only for an active popup with exactly that name.
            return System.Array.Exists(Object.FindObjectsOfType<PopupTutoBFF>(), p => p.gameObject.activeSelf && p.name == popup);
        }

        [Fact]
        public void CoverWaitsForTheWavesTheInstantiatorStartsThenHighlightsTheFirstSoldierAndExplainsCover()
        {
            Scene(true);
            Add<TutoInstantiator>(new GameObject("TutoInstantiator"));
            TutoCover tuto = Add<TutoCover>(new GameObject("TutoCover"), "_timeBeforeCoverPopup", 1f, "_highlightedZoneSize", 3f, "_timeBeforeRemovingHighlight", 2f, "_timeBeforeLaunchingFirstWave", 1f);
            // The highlighter's private set, read live while the tutorial adds and removes
            // objects.
            System.Collections.Generic.HashSet<GameObject> highlighted = (System.Collections.Generic.HashSet<GameObject>)typeof(SceneDownlight).GetField("_highlightedObjects", kAny).GetValue(SceneDownlight.Instance);
            // The waves are held: after 4.5 s the scene is ready but no soldier exists, and the
            // first comes within 3 s.
            EngineHost.Run(4.5f, 0.1f);
            Assert.True(InGameScene.IsSceneReady);
            Assert.Empty(Object.FindObjectsOfType<Character>());
            RunUntil(() => Object.FindObjectsOfType<Character>().Length == 1, 3f);
            Character soldier = Object.FindObjectOfType<Character>();
            RunUntil(() => Shown("Cover"), 3f);
            Assert.Contains(soldier.gameObject, highlighted);
            // The camera is brought to the soldier, matching on x within one decimal place.
            Assert.Equal(soldier.transform.position.x, CameraController.Instance.transform.position.x, 1);
            Dismiss();
            Assert.Equal("Cover", Said(tuto));
            // 2.1 s passes the 2 s _timeBeforeRemovingHighlight; the narrative text is gone a
            // second later.
            EngineHost.Run(2.1f, 0.1f);
            Assert.Empty(highlighted);
            EngineHost.Run(1f, 0.1f);
            Assert.Null(Said(tuto));
            InGameScene.WillExitInGameScene();
        }

        [Fact]
        public void DedeLaBraiseHoldsTheFirstWaveOnceAndCameraMovesCallAirSupportThenEndTheTask()
        {
            bool? victory = null;
            // Subscribed once for both passes; it records the victory flag the mission finishes
            // with.
            WaveManager.MissionHasFinished finished = (v, d) => victory = v;
            WaveManager.MissionHasFinishedEvent += finished;
            foreach (bool firstTime in new[] { true, false })
            {
                Scene(true);
                // The DedeLaBraise tutorial reaches the scene only as the weapon window's prefab.
                TutoDedeLaBraise prefab = Add<TutoDedeLaBraise>(EngineHost.Prefab("TutoDedeLaBraise"), "_timeBeforePopupTutoDedeLaBraise", 1f);
                Add<WindowControlWeapon>(new GameObject("Window"), "_tutoDedeLaBraisePrefab", prefab);
                Add<TutoInstantiator>(new GameObject("TutoInstantiator"), "_forceTuto", true);
                EngineHost.Run(5.5f, 0.1f);
                // In the first pass the first wave is held: no enemy exists after 5.5 s, and the
                // popup locks touch input until it is dismissed, after which one enemy arrives. In
                // the second pass enemies are already out, so the wave is not held again.
                Assert.Equal(!firstTime, Object.FindObjectsOfType<Character>().Length > 0);
                if (firstTime)
                {
                    RunUntil(() => Shown("DedeLaBraise"), 1f);
                    Assert.Equal(ETactileState.E_LOCK, Boot.TactileState);
                    Dismiss();
                    Assert.Equal(ETactileState.E_RUNNING, Boot.TactileState);
                    RunUntil(() => Object.FindObjectsOfType<Character>().Length == 1, 3f);
                }
            }
            // After the camera moves to z 10 the air support popup appears. Killing the enemy
            // brings the end near, but the mission finishes, as a victory, only after the move to
            // z 20.
            CameraController.Instance.MoveTo(new Vector3(0, 0, 10));
            RunUntil(() => Shown("AirSupportIncoming"), 3f);
            Dismiss();
            Object.FindObjectOfType<Character>().Hit(kKill);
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
            // OnActionClick on the result panel, with the visibility tutorial in the scene, loads
            // that tutorial's conclusion scene.
            result.SendMessage("OnActionClick");
            EngineHost.Step(0.1f);
            Assert.Equal("SCENE_TUTO1_CONCLUSION", Application.loadedLevelName);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void ThirdMissionStartsTheBunkerDamagedThenLightsTheTankUntilItDiesThenTheCombo(bool destroyed)
        {
            Bunker bunker = Scene(true);
            // The pooled trooper prefab gets FollowPath, so spawned enemies, the tank among them,
            // walk their path.
            WaveManager.Instance.GetComponent<Pool>().prefab.AddComponent<FollowPath>();
            Add<TutoInstantiator>(new GameObject("TutoInstantiator"));
            TutoThirdMission tuto = Add<TutoThirdMission>(new GameObject("TutoThirdMission"), "_bunkerStartHitPointRatio", 0.5f, "_timeToWaitBeforeMoveToTank", 10f);
            EngineHost.Step(0.1f);
            // A ratio of 0.5 leaves this scene's bunker at 500 hit points.
            Assert.Equal(500, bunker.hitPointProperties.CurrentHitPoints);
            Assert.Equal("AirSupport", Dismiss());
            Assert.Equal("AirSupport", Said(tuto));
            EngineHost.Run(1.1f, 0.1f);
            Assert.Equal("Tank", Said(tuto));
            RunUntil(() => Shown("Tank"), 10f);
            Transform tank = Object.FindObjectOfType<Character>().transform;
            Dismiss();
            Assert.Equal("ShootTank", Said(tuto));
            // The run waits until the tank stands on the Pastille marker. Either destroying it or
            // killing it then leads to the Combo popup, removes the marker and, a frame later,
            // loads the conclusion.
            RunUntil(() => tank.position == GameObject.Find("Pastille").transform.position, 5f);
            if (destroyed)
                Object.Destroy(tank.gameObject);
            else
                Kill();
            Assert.Equal("Combo", Dismiss());
            Assert.Null(GameObject.Find("Pastille"));
            EngineHost.Step(0.1f);
            Assert.Equal("SCENE_TUTO3_CONCLUSION", Application.loadedLevelName);
        }

        // The next enemy out is killed.
        static void Kill()
        {
            Character enemy = null;
            // Waits up to 10 s for a character that is not dead, then hits it with kKill.
            RunUntil(() => (enemy = System.Array.Find(Object.FindObjectsOfType<Character>(), c => !c.IsDead)) != null, 10f);
            enemy.Hit(kKill);
        }

        /// <summary>
        /// 100 damage, used for every hit in these tests.
        /// </summary>
        static readonly DamageProperties kKill = new DamageProperties { damageAmount = 100 };

        // The current projectile (a rifle not started) beside a grenade not started; their events raised by name.
        static WeaponTapProjectile Projectile()
        {
            Add<WeaponWheelData>(new GameObject("Wheel"));
            WeaponInstantiator weapons = Add<WeaponInstantiator>(new GameObject("Weapons"));
            // A zero-length step lets the instantiator start before its equipped weapons are
            // replaced through its private dictionary.
            EngineHost.Step(0f);
            System.Collections.IDictionary equipped = (System.Collections.IDictionary)typeof(WeaponInstantiator).GetField("_equippedWeapons", kAny).GetValue(weapons);
            equipped[AbstractWeapon.EWeaponType.E_TAP] = Add<WeaponRifle>(new GameObject("Rifle"));
            equipped[AbstractWeapon.EWeaponType.E_LONGPRESS] = Add<WeaponGrenade>(new GameObject("Grenade"));
            return weapons.GetCurrentProjectile();
        }

        /// <summary>
        /// Reads the delegate field by name and invokes it with args, as the weapon does when it
        /// raises that event.
        /// </summary>
        static void Raise<T>(T weapon, string name, params object[] args)
        {
            ((System.Delegate)typeof(T).GetField(name, kAny).GetValue(weapon)).DynamicInvoke(args);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void FirstMissionGoesWaveByWaveFromTapToLongPressToTheVictory(bool hideAtPause)
        {
            Scene(true, 3);
            Projectile();
            TutoFirstMission tuto = Add<TutoFirstMission>(new GameObject("TutoFirstMission"), "_timeAfterTutoDefendBunker", 1f);
            object delayed = typeof(TutoFirstMission).GetField("_narrativeTextFindFirstEnemy", kAny).GetValue(tuto);
            // The FindFirstEnemy text info gets its duration flag set and a displayDuration of 1
            // s; its label is then seen at alpha 0 and later reaching 1.
            delayed.GetType().GetField("duration").SetValue(delayed, true);
            delayed.GetType().GetField("displayDuration").SetValue(delayed, 1f);
            Assert.Equal("DefendBunker", Dismiss());
            tuto.shouldHideNarrativeAtPause = hideAtPause;
            Assert.Equal("DefendBunker", Said(tuto));
            EngineHost.Run(1f, 0.1f);
            Assert.Equal("CameraAndTap", Dismiss());
            Assert.Equal("FindFirstEnemy", Said(tuto));
            UILabel label = Object.FindObjectOfType<NarrativeText>().GetComponentInChildren<UILabel>();
            Assert.Equal(0f, label.alpha);
            RunUntil(() => label.alpha == 1f, 2.1f);
            Kill();
            RunUntil(() => Said(tuto) == "MoreEnemiesRifle", 1f);
            Kill();
            // Two kills finish the tap part, and the long press popup follows.
            Assert.Equal("LongPress", Dismiss());
            WeaponParabolicExplosive grenade = WeaponInstantiator.Instance.GetCurrentLongPressWeapon();
            // A cancelled long press asks for loading again; a loaded shot is praised, and 0.3 s
            // later more mortar enemies are announced.
            Raise(grenade, "longPressCanceled");
            Assert.Equal("LoadLongPress", Said(tuto));
            Raise(grenade, "longPressShoot", true);
            Assert.Equal("LongPressLoaded", Said(tuto));
            EngineHost.Run(0.3f, 0.1f);
            Assert.Equal("MoreEnemiesMortar", Said(tuto));
            Kill();
            // With hideAtPause the text stays MoreEnemiesMortar through this wait; otherwise
            // WellDoneMortar appears within 1 s.
            RunUntil(() => Said(tuto) == (hideAtPause ? "MoreEnemiesMortar" : "WellDoneMortar"), 1f);
            Assert.Equal("AirSupportIncoming", Dismiss());
            Assert.Equal("AirSupport", Said(tuto));
            Kill();
            Assert.Equal("LastEnemies", Said(tuto));
            // The air support popup is not shown a second time at the end.
            RunUntil(() => Said(tuto) == "Victory", 3f);
            Assert.False(Shown("AirSupportIncoming"));
        }

        // Crates spawned by id: each drops to (0, 0, 9) in 0.9 s.
        static void Crates(params string[] ids)
        {
            // Each crate prefab follows a one-point path to (0, 0, 9) at speed 10, covering 9
            // units in 0.9 s, and gives a health reward; registering it under its id lets it be
            // loaded by that name.
            new GameObject("Crates").AddComponent<CrateManager>();
            foreach (string id in ids)
            {
                GameObject crate = EngineHost.Prefab(id);
                Add<FollowPath>(crate, "_path", new[] { new Vector3(0, 0, 9) }, "_speed", 10f);
                Add<Crate>(crate, "_rewardType", CratePattern.ERewardType.E_HEALTH);
                // BonusBehavior gets the crate's own HittableProperties as its HP.
                crate.AddComponent<BonusBehavior>().HP = crate.AddComponent<HittableProperties>();
                EngineHost.RegisterResource(id, crate);
            }
        }

        static void Hit(string name)
        {
            // Throws if no object has that name or it has no Hittable.
            GameObject.Find(name).GetComponent<Hittable>().Hit(kKill);
        }

        [Fact]
        public void SecondMissionShowsTheCratesOneByOneThenTheConclusion()
        {
            Scene(true);
            GameData.GetInstance().launchTutoMission2 = true;
            // The first four ids pair with the crate names in order: crate_heal with Health,
            // crate_money with Dollar, crate_ammo with Ammo and crate_golden with Golden;
            // bonus_pattern1 is only registered.
            string[] ids = { "crate_heal", "crate_money", "crate_ammo", "crate_golden", "bonus_pattern1" }, crates = { "Health", "Dollar", "Ammo", "Golden" };
            Crates(ids);
            TutoSecondMission prefab = Add<TutoSecondMission>(EngineHost.Prefab("TutoSecondMission"), "_targets", null, "_bunkerStartHitPointRatio", 0.5f);
            Add<TutoInstantiator>(new GameObject("TutoInstantiator"), "_tutoSecondMissionPrefab", prefab.gameObject);
            Assert.Equal("DoubleSlide", Dismiss());
            // The running TutoSecondMission is made from the prefab, so it is found only after the
            // first popup.
            TutoSecondMission tuto = Object.FindObjectOfType<TutoSecondMission>();
            EngineHost.Step(0.1f);
            Assert.Equal("WellDoneNapalm", Said(tuto));
            Kill();
            Assert.Equal("AirSupport", Said(tuto));
            for (int i = 0; i < crates.Length; i++)
            {
                // Each crate is introduced by its popup and text, then hit through its clone's
                // name before the next one comes.
                Assert.Equal("Crate" + crates[i], Dismiss());
                Assert.Equal("Crate" + crates[i], Said(tuto));
                Hit(ids[i] + "(Clone)");
            }
            Assert.Equal("WarGoodies", Dismiss());
            // The conclusion must load within 10.5 s of the last popup.
            RunUntil(() => Application.loadedLevelName == "SCENE_TUTO2_CONCLUSION", 10.5f);
        }

        [Fact]
        public void VisibilityLightsTheCrateUntilAShotThenTheBridgeUntilItIsHit()
        {
            Bunker bunker = Scene(true);
            WeaponTapProjectile projectile = Projectile();
            Crates("crate_heal", "BonusPattern");
            // The pattern takes the name of the registered BonusPattern resource.
            CratePattern pattern = ScriptableObject.CreateInstance<CratePattern>();
            pattern.name = "BonusPattern";
            new GameObject("destroyableCloud_v2").transform.position = Vector3.right;
            Add<DestroyableObjects>(new GameObject("Bridge")).transform.parent = bunker.transform;
            // The bridge sits under the bunker and starts hidden.
            Add<Hittable>(GameObject.Find("Bridge"), "HP", GameObject.Find("Bridge").AddComponent<HittableProperties>()).gameObject.SetActive(false);
            TutoVisibilityAndDestructible tuto = Add<TutoVisibilityAndDestructible>(new GameObject("TutoVisibility"), "_cratePattern", pattern, "_timeBeforeFirstWave", 4f);
            Assert.Equal("Visibility", Dismiss());
            // A shot blocked by visibility keeps the text and puts the Pastille marker at the
            // crate's landing point (0, 0, 9); a shot that goes through removes the marker.
            Raise(projectile, "tapShoot", WeaponTapProjectile.ENoShootCause.E_NO_VISIBILITY);
            Assert.Equal("Visibility", Said(tuto));
            Assert.Equal(new Vector3(0, 0, 9), GameObject.Find("Pastille").transform.position);
            Raise(projectile, "tapShoot", WeaponTapProjectile.ENoShootCause.E_NONE);
            EngineHost.Step(0.1f);
            Assert.Null(GameObject.Find("Pastille"));
            // Hitting the crate brings WellDoneVisibility, and 0.9 s later the Destructible popup
            // marks (25, 0, 0). Once the bridge is hit, the text is gone within 2.1 s and the
            // conclusion loads within 1.5 s more.
            Hit("crate_heal(Clone)");
            Assert.Equal("WellDoneVisibility", Said(tuto));
            EngineHost.Run(0.9f, 0.1f);
            Assert.Equal("Destructible", Dismiss());
            Assert.Equal(new Vector3(25, 0, 0), GameObject.Find("Pastille").transform.position);
            Hit("Bridge");
            EngineHost.Run(2.1f, 0.1f);
            Assert.Null(Said(tuto));
            RunUntil(() => Application.loadedLevelName == "SCENE_TUTO1_CONCLUSION", 1.5f);
        }
    }
}
