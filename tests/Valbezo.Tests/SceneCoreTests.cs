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
            InGameScene.HasExitedInGameScene();
            AudioClip shot = Clip("shot", 0.5f);
            GameObject scene = new GameObject("Scene");
            scene.SetActive(false);
            GameObject sourcePrefab = EngineHost.Prefab("Source");
            sourcePrefab.AddComponent<AudioSource>();
            Pool pool = new GameObject("Sources").AddComponent<Pool>();
            pool.transform.parent = scene.transform;
            pool.prefab = sourcePrefab;
            AudioManager sounds = scene.AddComponent<AudioManager>();
            EngineHost.SetField(sounds, "audioSourcePool", pool);
            EngineHost.SetField(sounds, "_audioConfig", new List<AudioConfiguration> { new AudioConfiguration { audioClip = shot, audioParam = new AudioParam { volumeModifier = 0.5f } } });
            scene.AddComponent<AudioSource>();
            MusicManager music = scene.AddComponent<MusicManager>();
            music.audioFiles = new[] { Clip("song1", 1f), Clip("song2", 2f) };
            MainLight sun = new GameObject("Sun").AddComponent<MainLight>();
            scene.SetActive(true);
            EngineHost.Step(0.125f);

            AudioSource played = sounds.PlaySound(shot, sun.transform, false);
            Assert.Equal(0.5f, played.volume);
            Assert.True(played.isPlaying);
            Assert.Equal("song1", music.audio.clip.name);
            Assert.Equal(1f, music.audio.volume);
            Assert.Same(music, InGameScene.Instance.MusicManagerInstance);
            Assert.Same(sounds, InGameScene.Instance.AudioManagerInstance);
            Assert.Same(sun, InGameScene.Instance.MainLightInstance);
            EngineHost.Run(1f, 0.125f);
            Assert.False(played.gameObject.activeSelf);
            Assert.Equal("song2", music.audio.clip.name);
            Assert.Same(played, sounds.PlaySound(shot, sun.transform, false));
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
            EngineHost.SetField(pauser, "_animationObject", flag);
            EngineHost.Step(0.125f);

            InGameScene.Pause();
            Assert.Equal(0f, animation["wave"].speed);
            InGameScene.Resume();
            Assert.Equal(1f, animation["wave"].speed);
            InGameScene.WillExitInGameScene();
            InGameScene.Pause();
            Assert.Equal(1f, animation["wave"].speed);
            InGameScene.HasExitedInGameScene();
        }
    }
}
