/*
 * Runs whole missions through the engine host and checks what the player would see: enemies
 * spawning, walking paths, shooting the bunker and dying, and the mission ending in victory or
 * defeat. MissionScene is the shared builder. It resets the host, registers two one-wave patterns
 * as resources, and sets up the HUD, game, trooper pool, wave manager, bunker and a single spawn
 * path; tests then add zones, paths, cameras or shops on top. Time only moves through
 * EngineHost.Step and Run, mostly inside RunUntil, so each wait has a deadline in simulated
 * seconds. Static state is shared between tests, so Dispose restores the game accessor and each
 * MissionHasFinishedEvent handler is removed in a finally block.
 */
using System.Collections.Generic;
using System.Reflection;
using HUD.InGame;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test and disposes it afterwards, so the game captured
    /// by the field initializer is the one present just before that single test.
    /// </summary>
    public class MissionTests : System.IDisposable
    {
        // The mission scene gives the game a quest holder while the test runs: the one before comes back after.
        readonly ValbezoGame _gameBefore = ValbezoGameAccessor._Instance;

        public void Dispose()
        {
            // Exits the in-game scene in two steps, will-exit then has-exited, the same order
            // MissionScene uses before it builds, so no scene state carries over to the next test.
            InGameScene.WillExitInGameScene();
            InGameScene.HasExitedInGameScene();
            // The null target sets the static property, putting back the game saved when this
            // instance was created.
            typeof(ValbezoGameAccessor).GetProperty("_Instance").SetValue(null, _gameBefore);
        }

        // A serialized field of a plain [Serializable] class (EngineHost.SetField takes engine objects).
        static T Set<T>(T target, string name, object value)
        {
            // Looks up an instance field of any visibility and assigns it. Returning the target
            // lets calls nest, as in the ShootProperties chain of TrooperPrefab. A misspelled name
            // makes GetField return null, so SetValue throws and the test fails at once.
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

        /// <summary>
        /// Builds a template of the given number of units, spawned one second apart with one unit
        /// per rank. The condition decides when the following wave may start. MissionScene uses
        /// Wave(1, FINISHED) for both of its patterns.
        /// </summary>
        static WaveConstructor Wave(int units, Wave.ENextWaveCondition condition)
        {
            WaveTemplate template = ScriptableObject.CreateInstance<WaveTemplate>();
            template.timeBetween = 1f;
            template.totalNumberOfUnits = units;
            template.numberOfCharInARank = 1;
            WaveConstructor constructor = new WaveConstructor();
            constructor.template = template;
            constructor.nextWaveCondition = condition;
            return constructor;
        }

        /// <summary>
        /// Unity runs Awake and OnEnable only once an object is active. Builders therefore start
        /// inactive, set every field, and call SetActive(true) last.
        /// </summary>
        static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // A trooper prefab: 30 hit points, walks 4 m/s, fires 10 damage a second.
        static GameObject TrooperPrefab()
        {
            // The climber test later loads this same prefab with Resources.Load("Trooper") and
            // adds bones to it.
            GameObject prefab = EngineHost.Prefab("Trooper");
            EngineHost.SetField(prefab.AddComponent<HittableProperties>(), "_maxHitPoints", 30);
            Character character = prefab.AddComponent<Character>();
            prefab.AddComponent<SimpleMover>();
            prefab.AddComponent<CharacterControllerWalking>();
            prefab.AddComponent<CharacterControllerWalkingBetweenTwoPaths>();
            prefab.AddComponent<CharacterControllerShooting>();
            EngineHost.SetField(prefab.AddComponent<CharacterControllerSimpleDeath>(), "disapearingSpeed", 4f);
            prefab.AddComponent<CharacterControllerEndGame>();
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = 10;
            // The Set calls run from the innermost outwards: the damage first, then a one-second
            // cooldown, the bullet prefab and a projectile speed of 20. At 10 damage a shot and
            // one shot a second, a bunker with 30 hit points needs three shots.
            ShootProperties shoot = Set(Set(Set(Set(new ShootProperties(), "_damage", damage), "_shootCooldown", 1f), "_projectilePrefab", EngineHost.Prefab("Bullet")), "_projectileSpeed", 20f);
            // At 4 m/s the 20 m spawn path of MissionScene takes 5 s, well inside the 10 s
            // RunUntil deadlines.
            EngineHost.SetField(character, "speedProperties", Set(new SpeedProperties(), "_speed", 4f));
            EngineHost.SetField(character, "shootProperties", shoot);
            EngineHost.SetField(character, "walkProperties", new WalkProperties());
            EngineHost.SetField(character, "hitProperties", new HitProperties());
            EngineHost.SetField(character, "endGameProperties", new EndGameProperties());
            return prefab;
        }

        // The mission scene: a bunker, one spawn point whose path (20 m) leads to a shooting zone of one
        // spot, a pool of troopers, and a mission of one start wave then one final wave of a trooper each.
        // The shield kept from the missions before has shieldHitPoints.
        internal static Bunker MissionScene(int bunkerHitPoints, WaveManager.EVictoryCondition victoryCondition = WaveManager.EVictoryCondition.E_VICTORY_CONDITION_END_START_WAVE, int victoryAmount = 1, int shieldHitPoints = 0)
        {
            // Resetting the host and exiting any earlier scene first lets a test call MissionScene
            // again partway through, as the victory test does for its defeat half.
            EngineHost.Reset();
            InGameScene.WillExitInGameScene();
            InGameScene.HasExitedInGameScene();
            WavePattern start = ScriptableObject.CreateInstance<WavePattern>();
            // One wave of one trooper whose next-wave condition is finished. This is why the
            // victory test sees exactly one enemy at a time.
            start.waveList = new List<WaveConstructor> { Wave(1, global::Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_FINISHED) };
            // The start category below looks up this name. The two-waves case reloads it with
            // Resources.Load and inserts a wave into this same list.
            EngineHost.RegisterResource("StartPattern", start);
            WavePattern final = ScriptableObject.CreateInstance<WavePattern>();
            final.waveList = new List<WaveConstructor> { Wave(1, global::Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_FINISHED) };
            EngineHost.RegisterResource("FinalPattern", final);

            // The HUD control needs a rescue frame timer that has a label. The time-mission test
            // checks that the RescueFrame object is active after the first step.
            GameObject ui = new GameObject("UIRoot");
            RescueFrameTimer rescueFrame = new GameObject("RescueFrame").AddComponent<RescueFrameTimer>();
            EngineHost.SetField(rescueFrame, "_timerLabel", rescueFrame.gameObject.AddComponent<UILabel>());
            EngineHost.SetField(ui.AddComponent<HUDInGameBFFControl>(), "_rescueFrameTimer", rescueFrame);
            InGameScene.InGameSceneAccessor.Init(ui);
            ValbezoGame.LoadGame();
            // Written before the accessor gets the boot game. The air support test checks that the
            // bunker starts with this value as its shield.
            ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldHp", shieldHitPoints);
            ValbezoGameAccessor.Init(BootTests.Game());
            // One frame with no elapsed time, run before the managers exist.
            EngineHost.Step(0f);
            new GameObject("MissionVariables").AddComponent<MissionVariables>();

            // The pool, pool manager, state manager and wave manager all share this object, which
            // is only activated once the timers and mission are set.
            GameObject managers = Inactive("WaveManager");
            Pool pool = managers.AddComponent<Pool>();
            pool.prefab = TrooperPrefab();
            EngineHost.SetField(managers.AddComponent<CharacterPoolManager>(), "_characterPools", new List<Pool> { pool });
            managers.AddComponent<GameStateManager>();
            WaveManager waveManager = managers.AddComponent<WaveManager>();
            // Each of the two timer fields gets its own one-second GameplayTimer. The continue in
            // the victory test depends on the freeze ending in time for shooting to resume within
            // 3 s.
            foreach (string timer in new[] { "_freezeAfterContinue", "_rescueTeamTimer" })
            {
                GameplayTimer gameplayTimer = managers.AddComponent<GameplayTimer>();
                gameplayTimer.TimerDuration = 1f;
                EngineHost.SetField(waveManager, timer, gameplayTimer);
            }
            // An empty override list, so troopers keep their prefab values unless a test replaces
            // it, as the pool test does.
            EngineHost.SetField(waveManager, "CharacterOverridedAttributes", new List<WaveManager.OverridableCharacterAttributes>());
            WaveManager.MissionDescription mission = new WaveManager.MissionDescription();
            // The start category draws from StartPattern and the loop category from FinalPattern.
            // Tests reach this single mission as missions[0].
            mission.startWavePatternCategories = new List<WaveManager.WavePatternCategory> { new WaveManager.WavePatternCategory("StartPattern", false) };
            mission.loopWavePatternCategories = new List<WaveManager.WavePatternCategory> { new WaveManager.WavePatternCategory("FinalPattern", false) };
            mission.victoryCondition = victoryCondition;
            mission.victoryConditionAmount = victoryAmount;
            waveManager.missions = new List<WaveManager.MissionDescription> { mission };
            managers.SetActive(true);

            GameObject bunkerObject = Inactive("Bunker");
            bunkerObject.AddComponent<AudioSource>();
            Bunker bunker = bunkerObject.AddComponent<Bunker>();
            // Life and shield are two HittableProperties on the same object, told apart only by
            // the field each one is stored in.
            EngineHost.SetField(bunker, "hitPointProperties", bunkerObject.AddComponent<HittableProperties>());
            EngineHost.SetField(bunker.hitPointProperties, "_maxHitPoints", bunkerHitPoints);
            EngineHost.SetField(bunker, "shieldPointProperties", bunkerObject.AddComponent<HittableProperties>());
            // The shield maximum comes from ShieldManager. The shield test lowers it to 20
            // afterwards and runs Init again.
            EngineHost.SetField(bunker.shieldPointProperties, "_maxHitPoints", ShieldManager.maxBunkerShieldHp);
            foreach (string model in new[] { "healthyBunker", "damagedBunker", "criticalBunker" })
                EngineHost.SetField(bunker, model, new GameObject(model));
            // Thresholds are in percent of maximum life. With 100 hit points, as in the shield
            // test, 90 still shows the healthy model, 60 already shows the damaged one and 30 the
            // critical one. So each model needs life strictly above its threshold.
            bunker.healthyThresholdPercentage = 60;
            bunker.damagedThresholdPercentage = 30;
            bunkerObject.SetActive(true);

            // The victory test expects the enemy to stand on this single spot, (1,0,5), while
            // shooting.
            ShootZone zone = Zone(new Vector3(1, 0, 5));

            // A straight 20 m from z 26 to z 6, with no path after it; its only zone is the one
            // above.
            ValbezoPath path = Path(new Vector3(0, 0, 26), new Vector3(0, 0, 6), new ValbezoPath[0], zone);

            // The spawn point is activated last, once the path it sends troopers along exists.
            GameObject spawnObject = Inactive("SpawnPoint");
            EngineHost.SetField(spawnObject.AddComponent<SpawnPoint>(), "path", path);
            spawnObject.SetActive(true);
            return bunker;
        }

        // A straight path between two points, leading to the next paths and to the zones.
        static ValbezoPath Path(Vector3 from, Vector3 to, ValbezoPath[] next, params DestinationZone[] zones)
        {
            // A two-point UniSpline gives the straight segment between from and to. As with every
            // builder here, the next paths and zones are assigned before activation.
            GameObject pathObject = Inactive("Path");
            EngineHost.SetField(pathObject.AddComponent<UniSplineComponent>(), "m_spline", Set(new UniSpline(), "m_points", new List<Vector3> { from, to }));
            ValbezoPath path = pathObject.AddComponent<ValbezoPath>();
            EngineHost.SetField(path, "m_NextPaths", next);
            EngineHost.SetField(path, "m_ShootZones", zones);
            pathObject.SetActive(true);
            return path;
        }

        static ShootZone Zone(params Vector3[] spots)
        {
            // A plain shooting zone with no next path.
            return Zone<ShootZone>(null, spots);
        }

        /// <summary>
        /// Generic so one builder serves ShootZone, NoStopShootZone and ClimberZone. The spots go
        /// into an EditablePointArray on the zone object. A next path is only set when one is
        /// given, as for the no-stop zone, which sends its shooter on along another path.
        /// </summary>
        static T Zone<T>(ValbezoPath nextPath, params Vector3[] spots) where T : DestinationZone
        {
            GameObject zoneObject = Inactive("Zone");
            EngineHost.SetField(zoneObject.AddComponent<EditablePointArray>(), "m_Points", new List<Vector3>(spots));
            T zone = zoneObject.AddComponent<T>();
            if (nextPath != null)
                EngineHost.SetField(zone, "_nextPath", nextPath);
            zoneObject.SetActive(true);
            return zone;
        }

        static List<Character> Enemies()
        {
            // FindObjectsOfType skips inactive objects, so troopers returned to the pool drop out
            // of this list.
            return new List<Character>(Object.FindObjectsOfType<Character>());
        }

        static void RunUntil(System.Func<bool> condition, float seconds)
        {
            // Steps 0.1 s at a time until the condition holds or about the given number of seconds
            // has passed, then asserts the condition. A 10 s deadline allows roughly 100 steps,
            // and a condition that is already true costs no step.
            for (float t = 0; t < seconds && !condition(); t += 0.1f)
                EngineHost.Step(0.1f);
            Assert.True(condition());
        }

        [Fact]
        public void AWholeMissionEndsInVictoryWhenTheEnemiesAreKilledAndInDefeatWhenTheyAreNot()
        {
            // With 1000 hit points the bunker outlasts the fire of both troopers.
            Bunker bunker = MissionScene(1000);
            bool? victory = null;
            // Keeps only the victory flag; null means the mission has not finished yet.
            WaveManager.MissionHasFinished finished = (v, d) => victory = v;
            WaveManager.MissionHasFinishedEvent += finished;
            try
            {
                // One frame before LaunchWave, so the newly activated managers have started.
                EngineHost.Step(0.1f);
                WaveManager.Instance.LaunchWave();
                DamageProperties kill = new DamageProperties();
                kill.damageAmount = 100;
                // One pass for the trooper of the start pattern, and one for the trooper of the
                // final pattern.
                for (int wave = 0; wave < 2; wave++)
                {
                    // an enemy comes out of the spawn point, walks to its spot and fires at the bunker
                    RunUntil(() => Enemies().Count == 1, 10f);
                    Character enemy = Enemies()[0];
                    Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_WALKING, enemy.CharacterState);
                    int life = bunker.hitPointProperties.CurrentHitPoints;
                    // The bunker losing life shows that the trooper reached its spot and fired;
                    // the exact spot position is asserted next.
                    RunUntil(() => bunker.hitPointProperties.CurrentHitPoints < life, 10f);
                    Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_SHOOTING, enemy.CharacterState);
                    Assert.Equal(new Vector3(1, 0, 5), enemy.transform.position);

                    // 100 damage against the trooper's 30 hit points kills it in one hit. Dying
                    // starts at once, but the object is only deactivated a little later.
                    enemy.Hit(kill);
                    Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_DYING, enemy.CharacterState);
                    RunUntil(() => !enemy.gameObject.activeSelf, 5f);
                }
                // With both patterns done, victory must come within 2 s.
                RunUntil(() => victory != null, 2f);
                Assert.True(victory);

                // the same scene without kills: the enemies destroy the bunker and celebrate; the manager left lets go of the ready event
                WaveManager left = WaveManager.Instance;
                // With 30 hit points, three shots of 10 damage destroy the bunker.
                bunker = MissionScene(30);
                // Reads the private static SceneIsReadyEvent by reflection and checks that none of
                // its handlers targets the previous manager.
                Assert.DoesNotContain(((System.Delegate)typeof(InGameScene).GetField("SceneIsReadyEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).GetInvocationList(), d => d.Target == (object)left);
                victory = null;
                EngineHost.Step(0.1f);
                WaveManager.Instance.LaunchWave();
                RunUntil(() => victory != null, 15f);
                Assert.False(victory);
                Assert.False(bunker.IsAlive);
                // After the defeat, the enemy's active controller is the end-game one.
                Assert.True(Enemies()[0].controller.ActiveController is CharacterControllerEndGame);

                // a continue: the bunker is repaired, and after the freeze the enemy shoots again; then a surrender
                bunker.Resurect(30);
                WaveManager.Instance.Continue();
                RunUntil(() => Enemies()[0].controller.ActiveController is CharacterControllerShooting, 3f);
                victory = null;
                // Surrender reports defeat inside the call itself, with no step in between.
                WaveManager.Instance.SurrenderMission();
                Assert.False(victory);

                // two start waves, the first one infinite, or two start categories: won once their two enemies are killed
                System.Predicate<Character> shooting = e => e.CharacterState == Character.ECharacterState.E_CHARACTER_STATE_SHOOTING;
                // Two ways to need the two kills of victoryAmount 2. One inserts an infinite wave
                // ahead of the finished one in StartPattern. The other adds a second start
                // category that draws StartPattern again.
                foreach (bool twoCategories in new[] { false, true })
                {
                    MissionScene(1000, victoryAmount: 2);
                    if (twoCategories)
                        WaveManager.Instance.missions[0].startWavePatternCategories.Add(new WaveManager.WavePatternCategory("StartPattern", false));
                    else
                        ((WavePattern)Resources.Load("StartPattern")).waveList.Insert(0, Wave(1, global::Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_INFINITE));
                    victory = null;
                    EngineHost.Step(0.1f);
                    WaveManager.Instance.LaunchWave();
                    for (int wave = 0; wave < 2; wave++)
                    {
                        RunUntil(() => Enemies().Exists(shooting), 15f);
                        Enemies().Find(shooting).Hit(kill);
                    }
                    RunUntil(() => victory != null, 5f);
                    Assert.True(victory);
                }
            }
            finally
            {
                WaveManager.MissionHasFinishedEvent -= finished;
            }
        }

        static Character Trooper()
        {
            // Takes a trooper straight from the pool, bypassing waves and spawn points.
            return WaveManager.Instance.GetComponent<CharacterPoolManager>().GetCharacter(Character.ECharacterType.E_CHAR_TYPE_TROOPER);
        }

        // A trooper sent along the path to a spot of the zone.
        static Character SendEnemy(DestinationZone zone, ValbezoPath path)
        {
            // The trooper reserves a spot in the zone, then receives the path as its walking
            // spline; nothing here waits for a wave.
            Character enemy = Trooper();
            zone.ReserveASpot(enemy.gameObject);
            enemy.controller.Get<CharacterControllerWalking>().Spline = path;
            return enemy;
        }

        [Fact]
        public void AWaveAsksForOneRankAtATimeAndEndsOnceWhenItsEnemiesAreDead()
        {
            MissionScene(1000);
            // With 3 units and 2 per rank, the spawn event asks for 2, then a second later for the
            // last 1.
            WaveConstructor constructor = Wave(3, global::Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_FINISHED);
            constructor.template.numberOfCharInARank = 2;
            Wave wave = new Wave(ref constructor);
            List<int> ranks = new List<int>();
            int ends = 0, triggers = 0;
            // The handler does the spawning itself, handing one pooled trooper per requested unit
            // to the wave through ActuallySpawnACharacter.
            wave.WaveSpawnEvent += (w, n) => { ranks.Add(n); for (int i = 0; i < n; i++) w.ActuallySpawnACharacter(Trooper()); };
            wave.WaveEndEvent += w => ends++;
            wave.TriggerEvent += w => triggers++;
            wave.Start();
            // 25 frames of 0.1 s make 2.5 s, longer than the one second between ranks.
            for (int frame = 0; frame < 25; frame++)
            {
                wave.Update();
                EngineHost.Step(0.1f);
            }
            Assert.Equal(new List<int> { 2, 1 }, ranks);
            // Each enemy gets both death events. The end count is still 0 before each Update, so
            // the wave does not end while any enemy is left.
            foreach (Character enemy in Enemies())
            {
                enemy.FireCharacterEvent(Character.ECharacterEventType.E_CHARACTER_EVENT_DIED);
                enemy.FireCharacterEvent(Character.ECharacterEventType.E_CHARACTER_EVENT_REALLY_DIED);
                Assert.Equal(0, ends);
                wave.Update();
            }
            // An extra Update after all enemies are dead must not end the wave again: the end and
            // trigger events each fire once.
            wave.Update();
            Assert.Equal(1, ends);
            Assert.Equal(1, triggers);
        }

        [Fact]
        public void PoolsGiveTheMissionsOverridesAndTakeTheDeadBack()
        {
            MissionScene(1000);
            // This entry keeps overrideForMission at its default, and the hard one is listed
            // first. The trooper getting 50, rather than 5 or its prefab's 30, shows that list
            // order does not decide which override applies.
            WaveManager.OverridableCharacterAttributes easy = new WaveManager.OverridableCharacterAttributes();
            easy.useStartHpOverride = true;
            easy.startHpOverride = 50;
            WaveManager.OverridableCharacterAttributes hard = new WaveManager.OverridableCharacterAttributes();
            hard.overrideForMission = WaveManager.EMission.E_MISSION_HARD;
            hard.useStartHpOverride = true;
            hard.startHpOverride = 5;
            EngineHost.SetField(WaveManager.Instance, "CharacterOverridedAttributes", new List<WaveManager.OverridableCharacterAttributes> { hard, easy });
            EngineHost.Step(0.1f);
            Character enemy = Trooper();
            Assert.Equal(50, enemy.HP.CurrentHitPoints);
            // The really-died event returns the trooper to the pool. It is deactivated, handed out
            // again as the same object, and starts again with 50 hit points.
            enemy.FireCharacterEvent(Character.ECharacterEventType.E_CHARACTER_EVENT_REALLY_DIED);
            Assert.False(enemy.gameObject.activeSelf);
            Assert.Same(enemy, Trooper());
            Assert.Equal(50, enemy.HP.CurrentHitPoints);
        }

        [Fact]
        public void EachSpotHoldsOneCharacterUntilItDies()
        {
            MissionScene(1000);
            // Two spots. The troopers get indices 0 and 1, whose sum of 1 shows that no spot was
            // given twice.
            ShootZone zone = Zone(new Vector3(0, 0, 0), new Vector3(2, 0, 0));
            EngineHost.Step(0.1f);
            Character first = Trooper(), second = Trooper();
            zone.ReserveASpot(first.gameObject);
            zone.ReserveASpot(second.gameObject);
            Assert.Equal(1, first.shootProperties.shootSpot + second.shootProperties.shootSpot);
            Assert.Equal(0, zone.FreeSpotCount);
            // Death frees the spot at once: the index becomes -1 and one spot is free again.
            first.FireCharacterEvent(Character.ECharacterEventType.E_CHARACTER_EVENT_DIED);
            Assert.Equal(-1, first.shootProperties.shootSpot);
            Assert.Equal(1, zone.FreeSpotCount);
        }

        [Fact]
        public void EnemiesTakeTheShortestRouteToTheirZoneAndWaitWhenItIsDestroyed()
        {
            MissionScene(1000);
            // Both spots are the same point, so the enemy's final position is fixed whichever spot
            // it gets.
            ShootZone far = Zone(new Vector3(10, 0, 10), new Vector3(10, 0, 10));
            ValbezoPath toZone = Path(new Vector3(0, 0, 10), new Vector3(9, 0, 10), new ValbezoPath[0], far);
            ValbezoPath deadEnd = Path(new Vector3(0, 0, 10), new Vector3(-9, 0, 10), new ValbezoPath[0]);
            // The dead end is listed first. Reaching the zone shows that the route is chosen by
            // whether it leads to the zone, not by list order.
            ValbezoPath start = Path(new Vector3(0, 0, 20), new Vector3(0, 0, 10), new[] { deadEnd, toZone });
            EngineHost.Step(0.1f);
            // 10 m of start path plus about 9 m to the zone takes under 5 s at 4 m/s.
            Character enemy = SendEnemy(far, start);
            RunUntil(() => enemy.CharacterState == Character.ECharacterState.E_CHARACTER_STATE_SHOOTING, 10f);
            Assert.Equal(new Vector3(10, 0, 10), enemy.transform.position);

            // With its path destroyed, the zone can't be reached. The second enemy stops at the
            // end of the start path, (0,0,10), and is still walking 6 s later.
            toZone.DestroyThisPath();
            Character blocked = SendEnemy(far, start);
            EngineHost.Run(6f, 0.1f);
            Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_WALKING, blocked.CharacterState);
            Assert.Equal(new Vector3(0, 0, 10), blocked.transform.position);
        }

        [Fact]
        public void OnTheWayAnEnemyFiresOnceFromANoStopSpotThenWalksOn()
        {
            Bunker bunker = MissionScene(1000);
            // The final spot at z 4 lies past the end of the last path at z 5.
            ShootZone zone = Zone(new Vector3(0, 0, 4));
            ValbezoPath last = Path(new Vector3(0, 0, 10), new Vector3(0, 0, 5), new ValbezoPath[0], zone);
            ValbezoPath first = Path(new Vector3(0, 0, 20), new Vector3(0, 0, 10), new[] { last });
            // The no-stop spot (3,0,10) lies beside the first path. Its next path is last, so
            // after firing the enemy goes on along it.
            NoStopShootZone noStop = Zone<NoStopShootZone>(last, new Vector3(3, 0, 10));
            EngineHost.SetField(first, "m_NoStopShootZones", noStop);
            EngineHost.Step(0.1f);
            Character enemy = SendEnemy(zone, first);
            RunUntil(() => enemy.CharacterState == Character.ECharacterState.E_CHARACTER_STATE_SHOOTING, 10f);
            Assert.Equal(new Vector3(3, 0, 10), enemy.transform.position);
            // The enemy is back to walking within 3 s, about one cooldown, and the no-stop spot is
            // free again.
            RunUntil(() => enemy.CharacterState == Character.ECharacterState.E_CHARACTER_STATE_WALKING, 3f);
            Assert.Equal(1, noStop.FreeSpotCount);
            RunUntil(() => enemy.transform.position == new Vector3(0, 0, 4), 10f);
            // The bunker losing life shows that the shots fired on the way hit it.
            Assert.True(bunker.hitPointProperties.CurrentHitPoints < 1000);
        }

        // The camera, with a rescue cutscene of 2 s.
        internal static void CameraRig()
        {
            // Built inactive and activated only once the controller holds its animation.
            GameObject rig = Inactive("CameraRig");
            new GameObject("Main Camera").AddComponent<Camera>().transform.parent = rig.transform;
            Animation animation = rig.AddComponent<Animation>();
            animation.clip = new AnimationClip { name = "Rescue", length = 2f };
            EngineHost.SetField(rig.AddComponent<CameraController>(), "_animation", animation);
            rig.SetActive(true);
        }

        [Fact]
        public void ATimeMissionIsWonWhenTheRescueTeamComesAtTheEndOfTheCountdown()
        {
            // A time victory condition with an amount of 3.
            MissionScene(1000, WaveManager.EVictoryCondition.E_VICTORY_CONDITION_TIME, 3);
            RescueTeam rescueTeam = RescueTeamTests.RescueScene();
            CameraRig();
            bool? victory = null;
            WaveManager.MissionHasFinished finished = (v, d) => victory = v;
            WaveManager.MissionHasFinishedEvent += finished;
            try
            {
                EngineHost.Step(0.1f);
                // After one step the rescue frame is shown, while the rescue team's renderer is
                // still off.
                Assert.True(GameObject.Find("RescueFrame").activeSelf);
                Assert.False(rescueTeam.GetComponentInChildren<Renderer>().enabled);
                // No result after 7 s; it must come within 4 s more, and the rescue team becomes
                // visible.
                EngineHost.Run(7f, 0.1f);
                Assert.Null(victory);
                RunUntil(() => victory != null, 4f);
                Assert.True(victory);
                Assert.True(rescueTeam.GetComponentInChildren<Renderer>().enabled);

                // a tutorial one runs its waves; lost before the end of the countdown: a defeat, with no rescue camera to wait for
                Bunker bunker = MissionScene(30, WaveManager.EVictoryCondition.E_VICTORY_CONDITION_TIME, 60);
                RescueTeamTests.RescueScene();
                CameraRig();
                // The chained assignment gives the tutorial type to both the mission and
                // MissionVariables.nextMission.
                WaveManager.Instance.missions[0].missionType = Object.FindObjectOfType<MissionVariables>().nextMission = WaveManager.EMission.E_MISSION_TUTO;
                // Registers FinalPattern a second time under this name, so the tutorial finds a
                // one-wave pattern.
                EngineHost.RegisterResource("T01_RescueFirstPattern", Resources.Load("FinalPattern"));
                victory = null;
                EngineHost.Step(0.1f);
                WaveManager.Instance.LaunchWave();
                EngineHost.Run(6f, 0.1f);
                // 30 damage empties the 30 hit point bunker. Defeat is reported inside the call,
                // without waiting for any rescue camera.
                bunker.HitLife(new DamageProperties { damageAmount = 30 });
                Assert.False(victory);
            }
            finally
            {
                WaveManager.MissionHasFinishedEvent -= finished;
            }
        }

        [Fact]
        public void TheShieldTakesHitsFirstThenTheBunkerShowsItsDamageAndDiesOnce()
        {
            Bunker bunker = MissionScene(100);
            // The shield maximum is lowered to 20, and Init runs again so the shield is filled to
            // that value.
            EngineHost.SetField(bunker.shieldPointProperties, "_maxHitPoints", 20);
            bunker.shieldPointProperties.Init(bunker);
            int deaths = 0;
            bunker.onHittableDiedEvent += b => deaths++;
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = 30;
            // Of the 30 damage, the shield takes 20 and drops to 0; the other 10 take life from
            // 100 to 90.
            bunker.Hit(damage);
            Assert.Equal(0, bunker.shieldPointProperties.CurrentHitPoints);
            Assert.Equal(90, bunker.hitPointProperties.CurrentHitPoints);
            Assert.NotNull(GameObject.Find("healthyBunker"));
            bunker.Hit(damage);
            Assert.NotNull(GameObject.Find("damagedBunker"));
            Assert.Null(GameObject.Find("healthyBunker"));
            bunker.Hit(damage);
            Assert.NotNull(GameObject.Find("criticalBunker"));
            // The fourth hit takes life from 30 to 0. The fifth lands on a dead bunker and must
            // not raise the died event a second time.
            bunker.Hit(damage);
            bunker.Hit(damage);
            Assert.False(bunker.IsAlive);
            Assert.Equal(1, deaths);
        }

        [Fact]
        public void AnAirSupportDropsACrateWhoseShotHealsTheBunkerThatKeptItsShield()
        {
            Bunker bunker = MissionScene(1000, shieldHitPoints: 40);
            Assert.Equal(40, bunker.shieldPointProperties.CurrentHitPoints);
            GameObject supplies = EngineHost.Prefab("Supplies");
            // The prefab carries both the crate and the hittable bonus that the test shoots; it
            // shares its name with the pattern below.
            supplies.AddComponent<BonusBehavior>().HP = supplies.AddComponent<HittableProperties>();
            Crate crate = supplies.AddComponent<Crate>();
            EngineHost.SetField(crate, "_rewardType", CratePattern.ERewardType.E_HEALTH);
            EngineHost.SetField(crate, "_amount", 50);
            CratePattern pattern = ScriptableObject.CreateInstance<CratePattern>();
            pattern.name = "Supplies";
            GameObject air = Inactive("AirSupport");
            air.AddComponent<CrateManager>();
            EngineHost.SetField(air.AddComponent<AirSupportManager>(), "_suppliesCratePattern", pattern);
            air.SetActive(true);
            AirSupportDropZone zone = new GameObject("DropZone").AddComponent<AirSupportDropZone>();
            zone.transform.position = new Vector3(0, 0, 15);
            // The only drop zone, at z 15, so the supplies must land near there.
            zone.calculatedWeightedSurface = 1f;
            EngineHost.Step(0.1f);

            // Drops at a random time between 1 and 2 s: no crate at 0.8 s, and one by 2.3 s.
            WaveManager.Instance.StartAirSupportAtRandomTime(1f, 2f, false);
            EngineHost.Run(0.8f, 0.1f);
            Assert.Null(Object.FindObjectOfType<Crate>());
            RunUntil(() => Object.FindObjectOfType<Crate>() != null, 1.5f);
            Assert.InRange(Object.FindObjectOfType<Crate>().transform.position.z, 14.5f, 15.5f);
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = 100;
            // HitLife takes life directly, past the 40-point shield: 1000 drops to 900. Shooting
            // the crate heals 50, giving 950, and the crate is gone after the next step.
            bunker.HitLife(damage);
            Object.FindObjectOfType<BonusBehavior>().Hit(damage);
            Assert.Equal(950, bunker.hitPointProperties.CurrentHitPoints);
            EngineHost.Step(0.1f);
            Assert.Null(Object.FindObjectOfType<Crate>());

            // Field repair drops its own crate; the bombs (one prefab here) fall on the bomb zone and what stands there.
            CratePattern repair = ScriptableObject.CreateInstance<CratePattern>();
            repair.name = "Repair";
            EngineHost.Prefab("Repair");
            GameObject bomb = EngineHost.Prefab("Bomb");
            WeaponsTests.Area(bomb, 4f);
            DotTriggersAreaEffect burn = bomb.AddComponent<DotTriggersAreaEffect>();
            burn.areaDetection = bomb.AddComponent<TriggersAreaDetection>();
            (burn.gameplayEffect = bomb.AddComponent<PowerDamage>()).damageProperties = new DamageProperties { damageAmount = 10 };
            AirSupportManager manager = air.GetComponent<AirSupportManager>();
            // Name and value pairs: even indexes hold field names and odd ones their values,
            // assigned by the loop below.
            object[] fields = { "_fieldRepairCratePattern", repair, "_bombsNumber", 1, "_areaBombPrefab", burn.areaDetection,
                "_bombDamage", new DamageProperties { damageAmount = 30 }, "_incendiaryBombPrefab", burn, "_burningTime", 1f, "_burningTickInterval", 0.3f };
            for (int i = 0; i < fields.Length; i += 2)
                EngineHost.SetField(manager, (string)fields[i], fields[i + 1]);
            // The bomb zone stays at the origin, where the enemy stands.
            AirSupportDropZone bombs = new GameObject("BombZone").AddComponent<AirSupportDropZone>();
            bombs.dropZoneType = AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_BOMBS;
            Character enemy = WeaponsTests.Enemy(Vector3.zero);
            EngineHost.Step(0.1f);
            manager.CallAirSupport(AirSupportManager.EDropType.AIR_SUPPORT_AREA_BOMBING);
            EngineHost.Run(0.3f, 0.1f);
            // Area bombing deals its 30 damage: life falls from 100 to 70.
            Assert.Equal(70, enemy.GetCurrentTotalLife());
            manager.CallAirSupport(AirSupportManager.EDropType.AIR_SUPPORT_INCENDIARY_BOMBING);
            EngineHost.Run(1.5f, 0.1f);
            // Burning lasts 1 s and ticks every 0.3 s at 10 damage a tick: three ticks take life
            // from 70 to 40.
            Assert.Equal(40, enemy.GetCurrentTotalLife());
            manager.CallAirSupport(AirSupportManager.EDropType.AIR_SUPPORT_FIELD_REPAIR);
            // The repair crate lands in the supplies drop zone near z 15, not in the bomb zone.
            Assert.InRange(GameObject.Find("Repair(Clone)").transform.position.z, 14.5f, 15.5f);
        }

        [Fact]
        public void ARescueTeamBoughtInAMissionWinsItAndItsButtonComesBackWithTheRescue()
        {
            MissionScene(1000);
            // A fresh shop holding 600 money, enough to buy a rescue team.
            ScoreTests.FreshShop();
            Shop.Instance.AddMoney(600);
            RescueTeam rescueTeam = RescueTeamTests.RescueScene();
            CameraRig();
            GameObject price = ShopTests.PriceWidget<RescueTeamSerializedPriceItemBFF>("RescueTeam", null);
            bool? victory = null;
            WaveManager.MissionHasFinished finished = (v, d) => victory = v;
            WaveManager.MissionHasFinishedEvent += finished;
            try
            {
                EngineHost.Step(0.1f);
                UIButton buy = price.GetComponentInChildren<UIButton>();
                EngineHost.Click(buy.gameObject);
                // The purchase is used at once: the owned count stays 0 while money drops and the
                // rescue team appears.
                Assert.Equal(0, ((ShopItem)Shop.kShopData["RescueTeam"]).OwnedCount);
                Assert.True(Shop.Instance.Money < 600);
                Assert.True(rescueTeam.GetComponentInChildren<Renderer>().enabled);
                Assert.Null(victory);
                RunUntil(() => victory != null, 3f);
                Assert.True(victory);
                // Once the mission is won, the buy button is enabled again.
                Assert.True(buy.isEnabled);
            }
            finally
            {
                WaveManager.MissionHasFinishedEvent -= finished;
            }
        }

        [Fact]
        public void AClimberIsCarriedUpByItsClimbThenWalksToItsSpotAndShoots()
        {
            MissionScene(1000);
            // The pool's own prefab. Troopers handed out after the step carry the bones and the
            // climb observer added here.
            GameObject prefab = (GameObject)Resources.Load("Trooper");
            GameObject bones = EngineHost.Prefab("Bones");
            bones.transform.parent = prefab.transform;
            bones.AddComponent<Animation>().AddClip(new AnimationClip { name = "climb", length = 1f }, "climb");
            EngineHost.SetField(prefab.GetComponent<Character>(), "_bonesRoot", bones);
            prefab.AddComponent<ClimbAnimationObserver>();
            // The climber spot is 3 m up, at z 1, beyond the end of the path at z 2.
            ClimberZone wall = Zone<ClimberZone>(null, new Vector3(0, 3, 1));
            ValbezoPath path = Path(new Vector3(0, 0, 10), new Vector3(0, 0, 2), new ValbezoPath[0], wall);
            EngineHost.Step(0.1f);
            Character enemy = SendEnemy(wall, path);
            RunUntil(() => enemy.CharacterAnimation.IsPlaying("climb"), 5f);
            Vector3 foot = enemy.transform.position;
            // the climb animation lifts the bones 3 m
            enemy.BonesRoot.transform.localPosition = new Vector3(0, 3, 0);
            EngineHost.Step(0.1f);
            // After one step the root has taken over the 3 m lift and the bones are back at zero.
            Assert.Equal(foot + new Vector3(0, 3, 0), enemy.transform.position);
            Assert.Equal(Vector3.zero, enemy.BonesRoot.transform.localPosition);
            Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_WALKING, enemy.CharacterState);
            RunUntil(() => enemy.CharacterState == Character.ECharacterState.E_CHARACTER_STATE_SHOOTING, 3f);
            Assert.Equal(new Vector3(0, 3, 1), enemy.transform.position);
        }

        [Fact]
        public void ALowGraphicsPresetStripsTheSoldiersSecondMesh()
        {
            EngineHost.Reset();
            // Levels 3, 4 and 5; the second mesh is deactivated only at level 3.
            foreach (int level in new[] { 3, 4, 5 })
            {
                GalaxyConfig.inst.ForceSetGraphicLevelConfig(0, 5, level);
                GraphConfigManagementBFF.GetConfigFromPlatform();
                // Created after the preset is applied; the step then lets Soldier_LowConfig act on
                // it.
                GameObject secondMesh = new GameObject("SecondMesh");
                secondMesh.AddComponent<Soldier_LowConfig>();
                EngineHost.Step(0.1f);
                Assert.Equal(level > 3, secondMesh.activeSelf);
            }
        }
    }
}
