using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class SceneCoreTests
    {
        static void Frames(int count, System.Action eachFrame)
        {
            for (int i = 0; i < count; i++)
            {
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
            GameplayTimer total = GameplayTimer.CreateComponentInGameObject(fx);
            total.Start(1f);
            total.endLoopHandler += () => ended++;
            GameplayLoopTimer dot = GameplayLoopTimer.CreateComponentInGameObject(fx);
            dot.Start(0.25f, true);
            dot.loopHandler += () => loops++;
            GameplayTimer placed = new GameObject("SceneTimer").AddComponent<GameplayTimer>();
            placed.length = 0.25f;

            EngineHost.Run(0.5f, 0.125f);
            Assert.Equal(2, loops);
            InGameScene.Pause();
            EngineHost.Run(1f, 0.125f);
            Assert.Equal(2, loops);
            InGameScene.Resume();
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
            GamePlayTimerFactory factory = new GameObject("Factory").AddComponent<GamePlayTimerFactory>();
            factory.gameplayTimerPrefab = timerPrefab.transform;
            factory.gameplayLoopTimerPrefab = loopPrefab.transform;
            SimpleMagazineController magazine = new SimpleMagazineController { magazineProperties = new MagazineProperties(), CooldownBetweenTwoShells = 1f };
            magazine.Start();
            List<float> progress = new List<float>();
            int refills = 0;
            magazine.CooldownProgress += progress.Add;
            magazine.magazineProperties.bulletCountChanged += (current, max) => refills++;

            Frames(4, magazine.UpdateShellCooldownOnly);
            Assert.Equal(new[] { 0.125f, 0.25f, 0.375f, 0.5f }, progress);
            Assert.Equal(0, refills);
            Frames(4, magazine.UpdateShellCooldownOnly);
            Assert.Equal(1, refills);
        }

        [Fact]
        public void PooledObjectsGoBackToTheirPoolAndAreHandedOutAgain()
        {
            EngineHost.Reset();
            GameObject prefab = EngineHost.Prefab("Spark");
            prefab.AddComponent<PickupItem>();
            Pool pool = new GameObject("SparkPool").AddComponent<Pool>();
            pool.prefab = prefab;
            int created = 0;
            pool.onInstanceCreated = go => created++;

            GameObject first = pool.ObjectFromPool();
            GameObject second = pool.ObjectFromPool();
            first.SendMessage("Repool");

            Assert.NotSame(first, second);
            Assert.False(first.activeSelf);
            Assert.Same(first, pool.ObjectFromPool());
            Assert.Equal(2, created);
            Assert.False(pool.ObjectBackToPool(new GameObject("Stranger")));
            Assert.True(pool.ObjectBackToPool(second));
            Assert.False(second.activeSelf);
        }
    }
}
