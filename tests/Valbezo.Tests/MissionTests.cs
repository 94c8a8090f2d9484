using System.Collections.Generic;
using System.Reflection;
using HUD.InGame;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class MissionTests
    {
        // A serialized field of a plain [Serializable] class (EngineHost.SetField takes engine objects).
        static T Set<T>(T target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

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

        static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // A trooper prefab: 30 hit points, walks 4 m/s, fires 10 damage a second.
        static GameObject TrooperPrefab()
        {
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
            ShootProperties shoot = Set(Set(Set(Set(new ShootProperties(), "_damage", damage), "_shootCooldown", 1f), "_projectilePrefab", EngineHost.Prefab("Bullet")), "_projectileSpeed", 20f);
            EngineHost.SetField(character, "speedProperties", Set(new SpeedProperties(), "_speed", 4f));
            EngineHost.SetField(character, "shootProperties", shoot);
            EngineHost.SetField(character, "walkProperties", new WalkProperties());
            EngineHost.SetField(character, "hitProperties", new HitProperties());
            EngineHost.SetField(character, "endGameProperties", new EndGameProperties());
            return prefab;
        }

        // The mission scene: a bunker, one spawn point whose path (20 m) leads to a shooting zone of one
        // spot, a pool of troopers, and a mission of one start wave then one final wave of a trooper each.
        static Bunker MissionScene(int bunkerHitPoints)
        {
            EngineHost.Reset();
            InGameScene.WillExitInGameScene();
            InGameScene.HasExitedInGameScene();
            WavePattern start = ScriptableObject.CreateInstance<WavePattern>();
            start.waveList = new List<WaveConstructor> { Wave(1, global::Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_FINISHED) };
            EngineHost.RegisterResource("StartPattern", start);
            WavePattern final = ScriptableObject.CreateInstance<WavePattern>();
            final.waveList = new List<WaveConstructor> { Wave(1, global::Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_FINISHED) };
            EngineHost.RegisterResource("FinalPattern", final);

            GameObject ui = new GameObject("UIRoot");
            EngineHost.SetField(ui.AddComponent<HUDInGameBFFControl>(), "_rescueFrameTimer", new GameObject("RescueFrame").AddComponent<RescueFrameTimer>());
            InGameScene.InGameSceneAccessor.Init(ui);
            new GameObject("MissionVariables").AddComponent<MissionVariables>();

            GameObject managers = Inactive("WaveManager");
            Pool pool = managers.AddComponent<Pool>();
            pool.prefab = TrooperPrefab();
            EngineHost.SetField(managers.AddComponent<CharacterPoolManager>(), "_characterPools", new List<Pool> { pool });
            managers.AddComponent<GameStateManager>();
            WaveManager waveManager = managers.AddComponent<WaveManager>();
            foreach (string timer in new[] { "_freezeAfterContinue", "_rescueTeamTimer" })
            {
                GameplayTimer gameplayTimer = managers.AddComponent<GameplayTimer>();
                gameplayTimer.TimerDuration = 1f;
                EngineHost.SetField(waveManager, timer, gameplayTimer);
            }
            EngineHost.SetField(waveManager, "CharacterOverridedAttributes", new List<WaveManager.OverridableCharacterAttributes>());
            WaveManager.MissionDescription mission = new WaveManager.MissionDescription();
            mission.startWavePatternCategories = new List<WaveManager.WavePatternCategory> { new WaveManager.WavePatternCategory("StartPattern", false) };
            mission.loopWavePatternCategories = new List<WaveManager.WavePatternCategory> { new WaveManager.WavePatternCategory("FinalPattern", false) };
            mission.victoryCondition = WaveManager.EVictoryCondition.E_VICTORY_CONDITION_END_START_WAVE;
            mission.victoryConditionAmount = 1;
            waveManager.missions = new List<WaveManager.MissionDescription> { mission };
            managers.SetActive(true);

            GameObject bunkerObject = Inactive("Bunker");
            bunkerObject.AddComponent<AudioSource>();
            Bunker bunker = bunkerObject.AddComponent<Bunker>();
            EngineHost.SetField(bunker, "hitPointProperties", bunkerObject.AddComponent<HittableProperties>());
            EngineHost.SetField(bunker.hitPointProperties, "_maxHitPoints", bunkerHitPoints);
            EngineHost.SetField(bunker, "shieldPointProperties", bunkerObject.AddComponent<HittableProperties>());
            foreach (string model in new[] { "healthyBunker", "damagedBunker", "criticalBunker" })
                EngineHost.SetField(bunker, model, new GameObject(model));
            bunker.healthyThresholdPercentage = 60;
            bunker.damagedThresholdPercentage = 30;
            bunkerObject.SetActive(true);

            GameObject zoneObject = Inactive("Zone");
            EngineHost.SetField(zoneObject.AddComponent<EditablePointArray>(), "m_Points", new List<Vector3> { new Vector3(1, 0, 5) });
            ShootZone zone = zoneObject.AddComponent<ShootZone>();
            zoneObject.SetActive(true);

            GameObject pathObject = Inactive("Path");
            EngineHost.SetField(pathObject.AddComponent<UniSplineComponent>(), "m_spline", Set(new UniSpline(), "m_points", new List<Vector3> { new Vector3(0, 0, 26), new Vector3(0, 0, 6) }));
            ValbezoPath path = pathObject.AddComponent<ValbezoPath>();
            EngineHost.SetField(path, "m_NextPaths", new ValbezoPath[0]);
            EngineHost.SetField(path, "m_ShootZones", new DestinationZone[] { zone });
            pathObject.SetActive(true);

            GameObject spawnObject = Inactive("SpawnPoint");
            EngineHost.SetField(spawnObject.AddComponent<SpawnPoint>(), "path", path);
            spawnObject.SetActive(true);
            return bunker;
        }

        static List<Character> Enemies()
        {
            return new List<Character>(Object.FindObjectsOfType<Character>());
        }

        static void RunUntil(System.Func<bool> condition, float seconds)
        {
            for (float t = 0; t < seconds && !condition(); t += 0.1f)
                EngineHost.Step(0.1f);
            Assert.True(condition());
        }

        [Fact]
        public void AWholeMissionEndsInVictoryWhenTheEnemiesAreKilledAndInDefeatWhenTheyAreNot()
        {
            Bunker bunker = MissionScene(1000);
            bool? victory = null;
            WaveManager.MissionHasFinished finished = (v, d) => victory = v;
            WaveManager.MissionHasFinishedEvent += finished;
            try
            {
                EngineHost.Step(0.1f);
                WaveManager.Instance.LaunchWave();
                DamageProperties kill = new DamageProperties();
                kill.damageAmount = 100;
                for (int wave = 0; wave < 2; wave++)
                {
                    // an enemy comes out of the spawn point, walks to its spot and fires at the bunker
                    RunUntil(() => Enemies().Count == 1, 10f);
                    Character enemy = Enemies()[0];
                    Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_WALKING, enemy.CharacterState);
                    int life = bunker.hitPointProperties.CurrentHitPoints;
                    RunUntil(() => bunker.hitPointProperties.CurrentHitPoints < life, 10f);
                    Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_SHOOTING, enemy.CharacterState);
                    Assert.Equal(new Vector3(1, 0, 5), enemy.transform.position);

                    enemy.Hit(kill);
                    Assert.Equal(Character.ECharacterState.E_CHARACTER_STATE_DYING, enemy.CharacterState);
                    RunUntil(() => !enemy.gameObject.activeSelf, 5f);
                }
                RunUntil(() => victory != null, 2f);
                Assert.True(victory);

                // the same scene without kills: the enemies destroy the bunker and celebrate
                bunker = MissionScene(30);
                victory = null;
                EngineHost.Step(0.1f);
                WaveManager.Instance.LaunchWave();
                RunUntil(() => victory != null, 15f);
                Assert.False(victory);
                Assert.False(bunker.IsAlive);
                Assert.True(Enemies()[0].controller.ActiveController is CharacterControllerEndGame);
            }
            finally
            {
                WaveManager.MissionHasFinishedEvent -= finished;
                InGameScene.WillExitInGameScene();
            }
        }
    }
}
