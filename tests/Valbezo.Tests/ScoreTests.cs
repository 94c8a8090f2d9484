/*
 * Checks that the score manager scores kills with a streak multiplier and that finished missions
 * turn into saved high scores, medals, XP, rank, money, shield and air support. ScoreScene builds
 * the score object with fixed timer lengths and thresholds, setting private fields and a
 * non-public nested type through reflection. MissionOn loads a registered scene that holds a
 * bunker and that score object. MissionHasFinished raises the wave manager's private static end
 * event directly. LeaveMission runs both at the start of a test and in Dispose, clearing every
 * scene object and the static XP so no test inherits another's state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class ScoreTests : IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after each test in this class, so every test ends by leaving its
        /// mission.
        /// </summary>
        public void Dispose()
        {
            LeaveMission();
        }

        // The mission is left and its objects destroyed, so none of them hears the next tests' events.
        internal static void LeaveMission()
        {
            InGameScene.WillExitInGameScene();
            // DestroyImmediate removes each object before the method returns. A later
            // FindObjectsOfType or scene lookup cannot find them any more.
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
            InGameScene.HasExitedInGameScene();
            // The next test is a new run with its own save: the experience kept in statics starts over.
            typeof(ScoreManager).GetProperty("TotalXp").SetValue(null, 0);
            typeof(ScoreManager).GetProperty("LevelIndex").SetValue(null, 0);
        }

        // The in-game score object: streak window 2 s, multiplier 5 s, x2 from a streak of 2, a mention at 3.
        internal static ScoreManager ScoreScene()
        {
            ValbezoGame.LoadGame();
            GameObject go = new GameObject("Score");
            // The object stays inactive while its timers, lists and sound are injected. Activating
            // it later makes ScoreManager start with every field already set.
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            GameplayTimer streak = go.AddComponent<GameplayTimer>();
            // Both timers are GameplayTimers on the same object. They are told apart only by which
            // field of ScoreManager each is assigned to.
            EngineHost.SetField(streak, "_timerDuration", 2f);
            GameplayTimer multiplier = go.AddComponent<GameplayTimer>();
            EngineHost.SetField(multiplier, "_timerDuration", 5f);
            ScoreManager score = go.AddComponent<ScoreManager>();
            EngineHost.SetField(score, "killStreakTimer", streak);
            EngineHost.SetField(score, "multiplierTimer", multiplier);
            EngineHost.SetField(score, "_multipliersSounds", new[] { new AudioClip() });
            EngineHost.SetField(score, "killStreakThresholds", new List<int> { 2 });
            // KillStreakMention is non-public, so the list of mentions is built as
            // List<KillStreakMention> through reflection and filled with one mention at a streak
            // of 3.
            Type mentionType = typeof(ScoreManager).GetNestedType("KillStreakMention", System.Reflection.BindingFlags.NonPublic);
            IList mentions = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(mentionType));
            object mention = Activator.CreateInstance(mentionType);
            mentionType.GetField("killStreakThreshold").SetValue(mention, 3);
            mentionType.GetField("localizationId").SetValue(mention, "KS_TRIPLE");
            mentions.Add(mention);
            typeof(ScoreManager).GetField("killStreakMentions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(score, mentions);
            go.SetActive(true);
            // One frame lets the activated score object start and register itself as the scene's
            // score manager.
            EngineHost.Step(0.1f);
            return score;
        }

        internal static Hittable Enemy(int points)
        {
            Hittable enemy = new GameObject("Enemy").AddComponent<Hittable>();
            enemy.points = points;
            return enemy;
        }

        [Fact]
        public void KillsScoreWithTheStreakMultiplierUntilTheTimersRunOut()
        {
            EngineHost.Reset();
            ScoreTests.LeaveMission();
            ScoreManager score = ScoreScene();
            Assert.Same(score, InGameScene.Instance.ScoreManagerInstance);
            List<string> heard = new List<string>();
            score.PointsHaveBeenEarnedEvent += (points, multiplier, dead) => heard.Add("points " + points + " x" + multiplier);
            score.MultiplierHasChangedEvent += (from, to) => heard.Add("multiplier " + from + ">" + to);
            score.killStreakMentionHaveBeenEarnedEvent += locId => heard.Add(locId);
            score.DollarsHaveBeenEarnedEvent += (dollars, crate) => heard.Add("dollars " + dollars);
            Hittable enemy = Enemy(100);

            score.HittableHasDied(enemy);
            EngineHost.Step(0.5f);
            // The second kill comes 0.5 s after the first, inside the 2 s streak window. The
            // streak reaches the threshold of 2, so the multiplier goes from 1 to 2 and its sound
            // plays.
            score.HittableHasDied(enemy);
            Assert.True(score.GetComponent<AudioSource>().isPlaying);
            score.HittableHasDied(enemy);
            // Three kills of 100 score 100 × 1 + 100 × 2 + 100 × 2 = 500. The third kill also
            // raises the "KS_TRIPLE" mention at a streak of 3.
            Assert.Equal(500, score.Points);
            Assert.Equal(2, score.Multiplier);

            // The streak ends after 2 s without a kill, the multiplier after 5 s.
            EngineHost.Run(6f, 0.5f);
            score.HittableHasDied(enemy);
            // After 6 s, both timers have run out and the multiplier has dropped back to 1. The
            // fourth kill adds only 100, for a total of 600.
            Assert.Equal(600, score.Points);
            Assert.Equal(4, score.NbKilled);
            // A shot crate of dollars (a crate of ammo is not the score's business).
            Crate.RewardHandler crateReward = (Crate.RewardHandler)typeof(Crate).GetField("RewardEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            crateReward(new GameObject("Crate").AddComponent<Crate>(), CratePattern.ERewardType.E_AMMO, 3);
            crateReward(null, CratePattern.ERewardType.E_MONEY, 50);
            Assert.Equal(new[] { "points 100 x1", "multiplier 1>2", "points 100 x2", "KS_TRIPLE", "points 100 x2", "multiplier 2>1", "points 100 x1", "dollars 50" }, heard);
        }

        // A fresh run's shop, its server a folder of this machine.
        internal static void FreshShop()
        {
            // Clearing the shop singleton makes the next Shop.Instance build a new shop. Its
            // server address is a new temporary folder given as a file URI ending in "/".
            typeof(Shop).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Shop.ServerUrl = new Uri(System.IO.Directory.CreateTempSubdirectory("valbezo-shop").FullName).AbsoluteUri + "/";
        }

        // A mission on a map of the table: the score object, a bunker with 50 HP and 20 shield.
        static ScoreManager MissionOn(string map)
        {
            ScoreManager score = null;
            // The builder runs when the map loads and creates the bunker and the score object
            // inside that scene. The closure hands the score back after LoadLevel returns.
            EngineHost.RegisterScene(map, () =>
            {
                Bunker bunker = new GameObject("Bunker").AddComponent<Bunker>();
                bunker.hitPointProperties = bunker.gameObject.AddComponent<HittableProperties>();
                bunker.shieldPointProperties = bunker.gameObject.AddComponent<HittableProperties>();
                EngineHost.SetField(bunker.hitPointProperties, "_currentHitPoints", 50);
                EngineHost.SetField(bunker.shieldPointProperties, "_currentHitPoints", 20);
                InGameScene.Instance.BunkerInstance = bunker;
                score = ScoreScene();
            });
            Application.LoadLevel(map);
            return score;
        }

        static void MissionHasFinished(bool victory)
        {
            // The event is raised with an easy mission description and the given outcome.
            WaveManager.MissionDescription mission = new WaveManager.MissionDescription();
            mission.missionType = WaveManager.EMission.E_MISSION_EASY;
            ((WaveManager.MissionHasFinished)typeof(WaveManager).GetField("MissionHasFinishedEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))(victory, mission);
        }

        static int Saved(string key)
        {
            // Returns -1 when the key has never been stored.
            return ValbezoGame._Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, key, -1);
        }

        [Fact]
        public void AWonMissionEarnsMedalsHighScoreXpAndRankAndTheyAreSaved()
        {
            EngineHost.Reset();
            ScoreTests.LeaveMission();
            ValbezoGame.LoadGame();
            // The stored starting XP is 3460. After one first win worth 50, it becomes 3510.
            ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, "TotalXp", 3460);
            ValbezoGame.SaveGame();
            FreshShop();
            BootTests.Game();
            ScoreManager score = MissionOn("Valbezo Lake P1");
            // Two kills of 1000 score 1000 × 1 + 1000 × 2 = 3000, because the second kill starts
            // the x2 streak.
            score.HittableHasDied(Enemy(1000));
            score.HittableHasDied(Enemy(1000));
            MissionHasFinished(true);
            // The end event is raised twice for the same mission. The first-win XP is still
            // counted only once, so the total stays at 3510.
            MissionHasFinished(true);

            // 3000 points; first win on this map: 50 XP, which reaches the second rank.
            ValbezoGame.LoadGame();
            Assert.Equal(3000, Saved("HighScore_Valbezo Lake P1"));
            Assert.Equal(75, Shop.Instance.Money);
            Assert.Equal(3510, Saved("TotalXp"));
            Assert.Equal(1, ScoreManager.LevelIndex);
            // The bunker's 20 shield points are carried into the saved shield.
            Assert.Equal(20, ShieldManager.ShieldHp);
            Assert.True(ValbezoGame._Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, "Medal_Valbezo Lake P1_E_MEDAL_SOLDIER_MEDAL", false));
            ScoreManager.LevelInfo rank = ScoreManager.GetLevelInfo(ScoreManager.TotalXp);
            Assert.Equal(13000, rank.nextLevelXp);

            // A second, lower win: no new high score, no first-win XP again; a lost mission earns no medal.
            score = MissionOn("Valbezo Lake P1");
            // One kill of 1000 is lower than the stored 3000, so the high score stays. A repeated
            // win adds no XP.
            score.HittableHasDied(Enemy(1000));
            MissionHasFinished(true);
            Assert.Equal(3000, Saved("HighScore_Valbezo Lake P1"));
            Assert.Equal(3510, ScoreManager.TotalXp);
            score = MissionOn("Valbezo Chopper Coast P1");
            MissionHasFinished(false);
            Assert.False(ValbezoGame._Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, "Won_Valbezo Chopper Coast P1", false));

            // The training camp's first win gives its air support, a second win nothing.
            for (int win = 0; win < 2; win++)
            {
                MissionOn("Valbezo Training Camp P1");
                MissionHasFinished(true);
            }
            Assert.Equal(1, ((ShopItem)Shop.kShopData[StaticGameData.airSupportSupplies]).OwnedCount);
        }
    }
}
