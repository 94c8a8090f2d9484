/*
 * Drives the game's scene-level components through a stepping engine host and checks what they do
 * over game time. The components covered are timers, magazine cooldowns, pools, audio and music,
 * animation pausing, scene flow, HUD counters, saved stats, localization, graphic levels,
 * character controllers, weapon saving, mission phases and the money popup anchor. Each test
 * starts from EngineHost.Reset and advances time with EngineHost.Step or EngineHost.Run. Most
 * tests use 0.125 s frames, so every time in an assertion is a whole number of frames. Private
 * fields are injected with EngineHost.SetField before the host steps a component, so its start-up
 * sees them. Handlers added to static events are removed before the assertions so later tests do
 * not trigger them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class SceneCoreTests
    {
        /// <summary>
        /// Advances the host by count frames of 0.125 s and calls eachFrame after each one. It
        /// serves code that is not updated by the engine and must be ticked by the caller. For
        /// example, Frames(4, f) covers 0.5 s and calls f four times.
        /// </summary>
        static void Frames(int count, System.Action eachFrame)
        {
            for (int i = 0; i < count; i++)
            {
                // The step comes before the callback, so the first callback already sees 0.125 s
                // elapsed. This is why the magazine's progress list starts at 0.125 and not at 0.
                EngineHost.Step(0.125f);
                eachFrame();
            }
        }

        [Fact]
        public void TimersMadeOnAnObjectRunInGameTimeLoopAndPauseWithTheGame()
        {
            EngineHost.Reset();
            InGameScene.Resume();
            GameObject fx = new GameObject("Napalm");
            int ended = 0, loops = 0;
            // A one-shot timer of 1 s is added as a component on the effect object. Its end
            // handler is attached after Start, which still counts the end because the end comes
            // later.
            GameplayTimer total = GameplayTimer.CreateComponentInGameObject(fx);
            total.Start(1f);
            total.endLoopHandler += () => ended++;
            GameplayLoopTimer dot = GameplayLoopTimer.CreateComponentInGameObject(fx);
            // A 0.25 s timer that loops. Each completed period raises loopHandler.
            dot.Start(0.25f, true);
            dot.loopHandler += () => loops++;
            // This scene-placed timer only gets a length and is never started, so at the end it
            // must not report being in a timer.
            GameplayTimer placed = new GameObject("SceneTimer").AddComponent<GameplayTimer>();
            placed.length = 0.25f;

            // 0.5 s is four frames of 0.125 s, which holds two full 0.25 s loop periods.
            EngineHost.Run(0.5f, 0.125f);
            Assert.Equal(2, loops);
            InGameScene.Pause();
            // While the game is paused, a whole second passes in frames but game time does not
            // advance, so the loop count stays at 2.
            EngineHost.Run(1f, 0.125f);
            Assert.Equal(2, loops);
            InGameScene.Resume();
            // Only the two unpaused halves count as game time, so 1.0 s has passed in total. The 1
            // s timer ends once, and the loop timer reaches 1.0 / 0.25 = 4 loops.
            EngineHost.Run(0.5f, 0.125f);

            Assert.Equal(1, ended);
            Assert.Equal(4, loops);
            Assert.False(placed.inTimer);
        }

        [Fact]
        public void MagazineTimersFromPrefabsRunOnlyOnTheirOwnersTicksAndReportProgress()
        {
            EngineHost.Reset();
            InGameScene.Resume();
            GameObject timerPrefab = EngineHost.Prefab("Timer");
            timerPrefab.AddComponent<GameplayTimer>();
            GameObject loopPrefab = EngineHost.Prefab("LoopTimer");
            loopPrefab.AddComponent<GameplayLoopTimer>();
            // The factory gets both prefabs as transforms. The magazine's timers are built from
            // these prefabs rather than made directly on an object.
            GamePlayTimerFactory factory = new GameObject("Factory").AddComponent<GamePlayTimerFactory>();
            factory.gameplayTimerPrefab = timerPrefab.transform;
            factory.gameplayLoopTimerPrefab = loopPrefab.transform;
            // The magazine is a plain object created with new, not a component. Its Start,
            // per-frame update and Destroy are therefore called by hand.
            SimpleMagazineController magazine = new SimpleMagazineController { magazineProperties = new MagazineProperties(), CooldownBetweenTwoShells = 1f };
            magazine.Start();
            List<float> progress = new List<float>();
            int refills = 0;
            magazine.CooldownProgress += progress.Add;
            magazine.magazineProperties.bulletCountChanged += (current, max) => refills++;

            // Four frames against a 1 s cooldown between shells report progress as elapsed time
            // divided by the cooldown: 0.125, 0.25, 0.375, 0.5. No shell is refilled yet.
            Frames(4, magazine.UpdateShellCooldownOnly);
            Assert.Equal(new[] { 0.125f, 0.25f, 0.375f, 0.5f }, progress);
            Assert.Equal(0, refills);
            // Four more frames bring the elapsed time to 1 s, which completes the cooldown and
            // changes the bullet count once.
            Frames(4, magazine.UpdateShellCooldownOnly);
            Assert.Equal(1, refills);
            magazine.Destroy();
        }

        [Fact]
        public void PooledObjectsGoBackToTheirPoolAndAreHandedOutAgain()
        {
            EngineHost.Reset();
            GameObject prefab = EngineHost.Prefab("Spark");
            // The PickupItem sits on a child of the prefab. Repool on that child must still send
            // the whole pooled root back.
            new GameObject("Glow").AddComponent<PickupItem>().transform.parent = prefab.transform;
            Pool pool = new GameObject("SparkPool").AddComponent<Pool>();
            pool.prefab = prefab;
            int created = 0;
            pool.onInstanceCreated = go => created++;

            GameObject first = pool.ObjectFromPool();
            GameObject second = pool.ObjectFromPool();
            // Only the first instance is returned. The second stays handed out, so the next
            // request can be checked for reuse.
            first.GetComponentInChildren<PickupItem>().Repool();

            Assert.NotSame(first, second);
            Assert.False(first.activeSelf);
            // A returned instance is handed out again before a new one is made. This keeps the
            // creation count at 2 after three requests.
            Assert.Same(first, pool.ObjectFromPool());
            Assert.Equal(2, created);
            // The pool refuses an object it did not create and returns false. It accepts its own
            // instance and deactivates it.
            Assert.False(pool.ObjectBackToPool(new GameObject("Stranger")));
            Assert.True(pool.ObjectBackToPool(second));
            Assert.False(second.activeSelf);
        }

        /// <summary>
        /// Builds an AudioClip with a set length. The name is assigned after construction because
        /// it is not part of the object initializer.
        /// </summary>
        static AudioClip Clip(string name, float length)
        {
            AudioClip clip = new AudioClip { length = length };
            clip.name = name;
            return clip;
        }

        [Fact]
        public void SceneAudioRegistersPlaysPooledSoundsAndLoopsThePlaylist()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            // The volumes set in the options hold after a restart.
            ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, "SoundVolume", 0.4f);
            ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, "MusicVolume", 0.6f);
            // Saving and then loading again makes the volumes come back from storage rather than
            // from memory.
            ValbezoGame.SaveGame();
            ValbezoGame.LoadGame();
            InGameScene.HasExitedInGameScene();
            AudioClip shot = Clip("shot", 0.5f);
            GameObject scene = new GameObject("Scene");
            // The scene object is tagged for music and kept inactive until all its components and
            // injected fields are in place. Activating it afterwards lets the components start
            // with a complete setup.
            scene.tag = Tags.AudioMusic;
            scene.SetActive(false);
            GameObject sourcePrefab = EngineHost.Prefab("Source");
            sourcePrefab.AddComponent<AudioSource>();
            Pool pool = new GameObject("Sources").AddComponent<Pool>();
            pool.transform.parent = scene.transform;
            pool.prefab = sourcePrefab;
            pool.gameObject.tag = Tags.AudioSources;
            AudioManager sounds = pool.gameObject.AddComponent<AudioManager>();
            // The sound manager gets its source pool and a configuration that gives the shot clip
            // a volume modifier of 0.5.
            EngineHost.SetField(sounds, "audioSourcePool", pool);
            EngineHost.SetField(sounds, "_audioConfig", new List<AudioConfiguration> { new AudioConfiguration { audioClip = shot, audioParam = new AudioParam { volumeModifier = 0.5f } } });
            scene.AddComponent<AudioSource>();
            MusicManager music = scene.AddComponent<MusicManager>();
            music.audioFiles = new[] { Clip("song1", 1f), Clip("song2", 2f) };
            MainLight sun = new GameObject("Sun").AddComponent<MainLight>();
            scene.SetActive(true);
            // One frame lets the new components start and register themselves on the in-game
            // scene.
            EngineHost.Step(0.125f);

            AudioSource played = sounds.PlaySound(shot, sun.transform, false);
            // The played volume is the stored sound volume times the clip's modifier: 0.4 × 0.5 =
            // 0.2. The music takes the stored music volume of 0.6 directly.
            Assert.Equal(0.2f, played.volume);
            Assert.True(played.isPlaying);
            Assert.Equal("song1", music.audio.clip.name);
            Assert.Equal(0.6f, music.audio.volume);
            // A playing loop takes a new volume at once.
            AudioSource loop = sounds.PlaySound(shot, sun.transform, true);
            AudioManager.SetVolume(0.8f);
            // The new sound volume times the clip's modifier gives 0.8 × 0.5 = 0.4. The looping
            // source already playing is expected to show this value.
            Assert.Equal(0.4f, loop.volume);
            Assert.Same(music, InGameScene.Instance.MusicManagerInstance);
            Assert.Same(sounds, InGameScene.Instance.AudioManagerInstance);
            Assert.Same(sun, InGameScene.Instance.MainLightInstance);
            // After 1 s, the 0.5 s shot has finished and its source has been deactivated into the
            // pool. The 1 s first song has ended, so the second song is playing.
            EngineHost.Run(1f, 0.125f);
            Assert.False(played.gameObject.activeSelf);
            Assert.Equal("song2", music.audio.clip.name);
            // The next sound request reuses the source that went back to the pool.
            Assert.Same(played, sounds.PlaySound(shot, sun.transform, false));
            // Two more seconds end the 2 s second song, and the playlist wraps back to the first
            // song.
            EngineHost.Run(2f, 0.125f);
            Assert.Equal("song1", music.audio.clip.name);
        }

        [Fact]
        public void DecorativeAnimationStopsWithTheGameUntilTheSceneExits()
        {
            EngineHost.Reset();
            InGameScene.HasExitedInGameScene();
            GameObject flag = new GameObject("Flag");
            Animation animation = flag.AddComponent<Animation>();
            animation.AddClip(new AnimationClip(), "wave");
            AnimationPauser pauser = flag.AddComponent<AnimationPauser>();
            // The pauser is pointed at the object whose Animation it controls. The step then lets
            // it start before the speed is set.
            EngineHost.SetField(pauser, "_animationObject", flag);
            EngineHost.Step(0.125f);
            animation["wave"].speed = 0.5f;

            InGameScene.Pause();
            // Pausing the game sets the clip speed to 0. Resuming restores the 0.5 the clip had
            // before, not a default speed.
            Assert.Equal(0f, animation["wave"].speed);
            InGameScene.Resume();
            Assert.Equal(0.5f, animation["wave"].speed);
            // Once the scene has signalled that it will exit, pausing no longer touches the
            // animation. The final exit call closes the exit that was opened here.
            InGameScene.WillExitInGameScene();
            InGameScene.Pause();
            Assert.Equal(0.5f, animation["wave"].speed);
            InGameScene.HasExitedInGameScene();
        }

        [Fact]
        public void QueuedSceneLoadsAfterTheExitSignalWithFreshSceneData()
        {
            EngineHost.Reset();
            InGameScene.HasExitedInGameScene();
            // The registered builder runs when this scene is loaded and puts a light named "Sun"
            // into it. The light already in the current scene is named "OldSun", so the two can be
            // told apart.
            EngineHost.RegisterScene("SCENE_TUTO1_CONCLUSION", () => new GameObject("Sun").AddComponent<MainLight>());
            new GameObject("OldSun").AddComponent<MainLight>();
            InGameScene oldScene = InGameScene.Instance;
            int exits = 0;
            InGameScene.func onExit = () => exits++;
            InGameScene.StartExitInGameSceneEvent += onExit;
            GameData.GetFrameworkInstance().FlowSystem.Queue(ESceneList.SCENE_TUTO1_CONCLUSION);
            // A single step lets the flow system act on the queued scene. It raises the exit event
            // once and loads the new level.
            EngineHost.Step(0.125f);
            InGameScene.StartExitInGameSceneEvent -= onExit;

            Assert.Equal("SCENE_TUTO1_CONCLUSION", Application.loadedLevelName);
            Assert.Equal(1, exits);
            // The load replaces the in-game scene instance, and the new instance holds the new
            // scene's light.
            Assert.NotSame(oldScene, InGameScene.Instance);
            Assert.Equal("Sun", InGameScene.Instance.MainLightInstance.name);
            InGameScene.Instance.SceneIsReady();
            Assert.True(InGameScene.IsSceneReady);
            InGameScene.nextScene = ESceneList.SCENE_LOGO;
            // Activating the fade scene moves on to the scene stored in nextScene, so the logo
            // scene is what gets loaded.
            Boot.GetInstance().ActivateScene(ESceneList.SCENE_FADE);
            Assert.Equal("SCENE_LOGO", Application.loadedLevelName);
        }

        [Fact]
        public void HudNumbersAndBarsCountToTheirTargetAndSignalTheEnd()
        {
            EngineHost.Reset();
            GameObject panel = new GameObject("Result");
            TextCounter counter = panel.AddComponent<TextCounter>();
            counter.CounterLabel = panel.AddComponent<UILabel>();
            panel.AddComponent<UIFilledSprite>();
            FillTween fill = panel.AddComponent<FillTween>();
            int ends = 0;
            counter.EndTextCounting += () => ends++;

            // Counts from 0 to 100 over 1 s with a percentage format. The first value, "0%", is
            // written at once, before any frame runs.
            counter.StartCounting(0, 100, 1f, new TextCounter.PercentageFormatter());
            fill.StartFilling(0f, 1f, 1f);
            Assert.Equal("0%", panel.GetComponent<UILabel>().text);
            // At 0.5 s of a 1 s run, both the counter and the fill are halfway: 50% and 0.5, which
            // fits a linear progression.
            EngineHost.Run(0.5f, 0.125f);
            Assert.Equal("50%", panel.GetComponent<UILabel>().text);
            Assert.Equal(0.5f, panel.GetComponent<UIFilledSprite>().fillAmount);
            // Running past the end leaves both values at their targets and raises the counter's
            // end event once.
            EngineHost.Run(1f, 0.125f);
            Assert.Equal("100%", panel.GetComponent<UILabel>().text);
            Assert.Equal(1f, panel.GetComponent<UIFilledSprite>().fillAmount);
            Assert.Equal(1, ends);

            // This overload takes an extra argument of 30 and a time format. By 0.75 s, before the
            // 1 s duration is up, the counter already shows 100 as "01:40" and has raised its end
            // event a second time.
            counter.StartCounting(0, 100, 1f, 30, new TextCounter.TimeFormatter());
            EngineHost.Run(0.75f, 0.125f);
            Assert.Equal("01:40", panel.GetComponent<UILabel>().text);
            Assert.Equal(2, ends);
        }

        [Fact]
        public void QuestProgressIsSavedAndShownOnAStatLabel()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            ValbezoGame game = new GameObject("Game").AddComponent<ValbezoGame>();
            game.UpdateQuestProgression((int)Character.EACharacterQuestType.EAEQT_SOLDIER_NAME, 1200);
            // The two updates add up: 1200 + 34 = 1234 for this quest type.
            game.UpdateQuestProgression((int)Character.EACharacterQuestType.EAEQT_SOLDIER_NAME, 34);
            PlayerProfile.Instance.Save();
            // The profile is written to a file whose name is the community manager's save name
            // plus ".dat".
            Assert.True(System.IO.File.Exists(CommunityManager.SaveFilename + ".dat"));
            ValbezoGame.LoadGame();
            GameObject label = new GameObject("Kills");
            label.AddComponent<UILabel>();
            StatsFormater stat = label.AddComponent<StatsFormater>();
            // The label reads the stored value under this key. Init is called again after each
            // format change because it is Init that writes the label text.
            EngineHost.SetField(stat, "_saveEntry", "QuestProgression0");

            EngineHost.SetField(stat, "_format", 0);
            stat.Init();
            // Format 0 prints the stored 1234 with a thousands separator. Format 4 prints "1235".
            Assert.Equal("1,234", label.GetComponent<UILabel>().text);
            EngineHost.SetField(stat, "_format", 4);
            stat.Init();
            Assert.Equal("1235", label.GetComponent<UILabel>().text);
        }

        [Fact]
        public void ForcedLanguageRebuildsTheTableAndTellsTheListeners()
        {
            EngineHost.Reset();
            int told = 0;
            LocManager.LanguageHasChanged onChange = () => told++;
            // The same handler is attached to both language events. Each forced change therefore
            // counts twice, and two changes give 4.
            LocManager.EventLanguageHasChangedForGUI += onChange;
            LocManager.EventLanguageHasChangedForPreloading += onChange;

            LocManager.ForceCurrentLanguage(LocManager.AvailableLanguages.French, true);
            string french = LocManager.Get("soldier_name");
            LocManager.ForceCurrentLanguage(LocManager.AvailableLanguages.English, true);
            LocManager.EventLanguageHasChangedForGUI -= onChange;
            LocManager.EventLanguageHasChangedForPreloading -= onChange;

            Assert.Equal("Soldat", french);
            Assert.Equal("Soldier", LocManager.Get("soldier_name"));
            Assert.Equal(4, told);
        }

        [Fact]
        public void ForcedGraphicLevelTakesEffectOnTheNextLevelLoad()
        {
            EngineHost.Reset();
            EngineHost.RegisterScene("Level", () => new GameObject("Shadow").AddComponent<Projector>());
            GameObject loading = new GameObject("Loading");
            LoadingSceneManager manager = loading.AddComponent<LoadingSceneManager>();
            manager._slider = loading.AddComponent<UISlider>();
            manager._loadingText = loading.AddComponent<UILabel>();
            RenderSettings.fog = true;

            // The graphic level is forced before the level loads, so the load applies it. The
            // loaded level ends with fog off and its Projector disabled.
            GalaxyConfig.inst.ForceSetGraphicLevelConfig(0, 5, 0);
            LoadingSceneManager.StartLoadingLevel("Level");
            EngineHost.Run(1f, 0.125f);
            int level = ValbezoGame.graphicLevel;
            // Forcing another configuration after the load, and reading it back from the platform,
            // reports fog as enabled. The already loaded level keeps fog off.
            GalaxyConfig.inst.ForceSetGraphicLevelConfig(0, 5, 5);
            GraphConfigManagementBFF.GetConfigFromPlatform();

            Assert.Equal(0, level);
            Assert.False(RenderSettings.fog);
            Assert.False(Object.FindObjectOfType<Projector>().enabled);
            Assert.True(GraphConfigManagementBFF.IsEnabled(GraphConfigManagementBFF.BFFGraphElement.Fog));
        }

        [Fact]
        public void SmallBehavioursAndRunTimeData()
        {
            EngineHost.Reset();
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            // The camera sits 10 units behind the origin along z. Facing it turns the sign's
            // forward direction to z = -1.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            GameObject sign = new GameObject("Sign");
            sign.AddComponent<LookAtCamera>();
            FPSDisplayScript fps = sign.AddComponent<FPSDisplayScript>();
            BuildConfigVariables.Instance["CurrentEnv"] = "staging";
            string env = GameBuildVariables.CurrentEnv;
            // Clearing the override with null brings CurrentEnv back to "production".
            BuildConfigVariables.Instance.SetOverrideVariable("CurrentEnv", null);

            // 1.25 s in 0.125 s frames is 10 frames. The frame counter is expected to report
            // between 8 and 9 frames per second.
            EngineHost.Run(1.25f, 0.125f);

            Assert.Equal(-1f, sign.transform.forward.z, 3);
            Assert.InRange(fps.lastFPS, 8, 9);
            Assert.Equal("staging", env);
            Assert.Equal("production", GameBuildVariables.CurrentEnv);
            Assert.Equal(200, StaticGameData.mapInfoByMapName[StaticGameData.achievement01map].additionalXpAtFirstWin);
        }

        [Fact]
        public void CharacterSwitchesBetweenItsControllersOneAtATime()
        {
            EngineHost.Reset();
            GameObject soldier = new GameObject("Soldier");
            CharacterControllerWalking walking = soldier.AddComponent<CharacterControllerWalking>();
            CharacterControllerShooting shooting = soldier.AddComponent<CharacterControllerShooting>();
            ControllerManager controller = new ControllerManager(soldier);
            // Start disables every controller on the character. No controller is enabled until one
            // is activated.
            controller.Start();
            Assert.False(walking.enabled || shooting.enabled);

            controller.Activate(typeof(CharacterControllerWalking));
            // Activating a second controller disables the first, so only one controller is active
            // at a time.
            controller.Activate(typeof(CharacterControllerShooting));
            Assert.Same(shooting, controller.ActiveController);
            Assert.False(walking.enabled);
            Assert.True(shooting.enabled);
        }

        [Fact]
        public void EquippedWeaponsAreSavedPerGestureAndKeptAcrossScenes()
        {
            EngineHost.Reset();
            new GameObject("MissionVariables").AddComponent<MissionVariables>();
            // One step lets MissionVariables start before its static setters are used.
            EngineHost.Step(0.125f);
            List<AbstractWeapon.EWeapon> changes = new List<AbstractWeapon.EWeapon>();
            System.Action<AbstractWeapon.EWeaponType, AbstractWeapon.EWeapon> onChange = (type, weapon) => changes.Add(weapon);
            MissionVariables.equipmentHasChanged += onChange;

            // Setting a weapon for a gesture writes it to PlayerPrefs under that gesture's key.
            // The change list shows that only the tap weapon setter raises equipmentHasChanged.
            MissionVariables.SetCurrentEquippedWeapon(AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE, AbstractWeapon.EWeapon.EP96);
            MissionVariables.SetCurrentEquippedWeapon(AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS, AbstractWeapon.EWeapon.EM20);
            MissionVariables.EquippedTapWeapon = AbstractWeapon.EWeapon.E_SHOTGUN;
            MissionVariables.Instance.nextMission = WaveManager.EMission.E_MISSION_HARD;
            // The level load checks that the equipped weapons and the next mission stay in place
            // after the scene changes.
            Application.LoadLevel("Map");
            MissionVariables.equipmentHasChanged -= onChange;

            Assert.Equal((int)AbstractWeapon.EWeapon.EP96, PlayerPrefs.GetInt("EquippedWeaponDoubleFinger"));
            Assert.Equal((int)AbstractWeapon.EWeapon.EM20, PlayerPrefs.GetInt("EquippedWeaponDoubleLongPress"));
            Assert.Equal(AbstractWeapon.EWeapon.EM20, MissionVariables.EquippedDoubleLongPressWeapon);
            Assert.Equal(new[] { AbstractWeapon.EWeapon.E_SHOTGUN }, changes);
            Assert.Equal(WaveManager.EMission.E_MISSION_HARD, MissionVariables.Instance.nextMission);
        }

        [Fact]
        public void MissionPhasesKeepTheirOrderAndCountDownsTickToTheirEnd()
        {
            EngineHost.Reset();
            GameStateManager states = new GameObject("Mission").AddComponent<GameStateManager>();
            GameStateManager.GameState preparation = GameStateManager.GetStateFromEnum(GameStateManager.EGameStates.EGS_INGAME_PREPARATION);
            // With true, HasGoneBefore also counts the current state. With false, it counts only
            // states that came earlier, so preparation counts once the bonus state is active.
            Assert.False(states.GetCurrentGameState().HasGoneBefore(preparation, true));
            states.ActivateState(GameStateManager.EGameStates.EGS_INGAME_PREPARATION);
            Assert.True(states.GetCurrentGameState().HasGoneBefore(preparation, true));
            Assert.False(states.GetCurrentGameState().HasGoneBefore(preparation, false));
            states.ActivateState(GameStateManager.EGameStates.EGS_BONUS);
            Assert.True(states.GetCurrentGameState().HasGoneBefore(preparation, false));

            List<float> left = new List<float>();
            int finished = 0;
            new Schedulers.CountDownScheduler("VideoReward", (secondsLeft, total) => left.Add(secondsLeft), () => finished++);
            // Three 1 s steps report 2, 1 and 0 seconds left, and the countdown finishes once. The
            // values are rounded to 3 decimals to absorb float drift.
            EngineHost.Run(3f, 1f);
            Assert.Equal(new[] { 2f, 1f, 0f }, left.ConvertAll(x => (float)System.Math.Round(x, 3)));
            Assert.Equal(1, finished);
            // One more step removes the scheduler's object, which is named after the countdown.
            EngineHost.Step(1f);
            Assert.Null(GameObject.Find("VideoReward"));
        }

        [Fact]
        public void MoneyPopupAnchorTakesTheConfiguredSideAndTheHudMoneyBoxesFollowIt()
        {
            EngineHost.Reset();
            HUD.InGame.HUDInGameBFFControl hud = new GameObject("HUD").AddComponent<HUD.InGame.HUDInGameBFFControl>();
            GameObject anchorObject = new GameObject("MoneyAnchor");
            UIAnchor anchor = anchorObject.AddComponent<UIAnchor>();
            Transform spawn = new GameObject("Spawn").transform;
            EngineHost.SetField(hud, "_moneyBoxAnchor", anchor);
            EngineHost.SetField(hud, "_moneyBoxSpawnPoint", spawn);
            GalaxyConfig.inst.InGameModel.MoneyPopupSide = UIAnchor.Side.TopRight;
            GalaxyConfig.inst.InGameModel.MoneyPopupOffsetXPosition = -40f;
            // The viewport anchor is given the HUD control. Its first step applies the configured
            // side and offset to the money anchor and spawn point.
            EngineHost.SetField(anchorObject.AddComponent<AnchorCenterViewport>(), "_bffControls", hud);
            EngineHost.Step(0.1f);
            // The configuration is changed after that step. The values still shown afterwards
            // prove they were applied once and are not read again every frame.
            GalaxyConfig.inst.InGameModel.MoneyPopupSide = UIAnchor.Side.Bottom;
            GalaxyConfig.inst.InGameModel.MoneyPopupOffsetXPosition = 0f;

            Assert.Equal(UIAnchor.Side.TopRight, anchor.side);
            Assert.Same(anchor.transform, spawn.parent);
            Assert.Equal(-40f, spawn.localPosition.x);
        }
    }
}
