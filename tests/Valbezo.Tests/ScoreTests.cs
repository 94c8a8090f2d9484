using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class ScoreTests
    {
        // The in-game score object: streak window 2 s, multiplier 5 s, x2 from a streak of 2, a mention at 3.
        internal static ScoreManager ScoreScene()
        {
            ValbezoGame.LoadGame();
            GameObject go = new GameObject("Score");
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            GameplayTimer streak = go.AddComponent<GameplayTimer>();
            EngineHost.SetField(streak, "_timerDuration", 2f);
            GameplayTimer multiplier = go.AddComponent<GameplayTimer>();
            EngineHost.SetField(multiplier, "_timerDuration", 5f);
            ScoreManager score = go.AddComponent<ScoreManager>();
            EngineHost.SetField(score, "killStreakTimer", streak);
            EngineHost.SetField(score, "multiplierTimer", multiplier);
            EngineHost.SetField(score, "_multipliersSounds", new[] { new AudioClip() });
            EngineHost.SetField(score, "killStreakThresholds", new List<int> { 2 });
            Type mentionType = typeof(ScoreManager).GetNestedType("KillStreakMention", System.Reflection.BindingFlags.NonPublic);
            IList mentions = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(mentionType));
            object mention = Activator.CreateInstance(mentionType);
            mentionType.GetField("killStreakThreshold").SetValue(mention, 3);
            mentionType.GetField("localizationId").SetValue(mention, "KS_TRIPLE");
            mentions.Add(mention);
            typeof(ScoreManager).GetField("killStreakMentions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(score, mentions);
            go.SetActive(true);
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
            ScoreManager score = ScoreScene();
            Assert.Same(score, InGameScene.Instance.ScoreManagerInstance);
            List<string> heard = new List<string>();
            score.PointsHaveBeenEarnedEvent += (points, multiplier, dead) => heard.Add("points " + points + " x" + multiplier);
            score.MultiplierHasChangedEvent += (from, to) => heard.Add("multiplier " + from + ">" + to);
            score.killStreakMentionHaveBeenEarnedEvent += locId => heard.Add(locId);
            Hittable enemy = Enemy(100);

            score.HittableHasDied(enemy);
            EngineHost.Step(0.5f);
            score.HittableHasDied(enemy);
            Assert.True(score.GetComponent<AudioSource>().isPlaying);
            score.HittableHasDied(enemy);
            Assert.Equal(500, score.Points);
            Assert.Equal(2, score.Multiplier);

            // The streak ends after 2 s without a kill, the multiplier after 5 s.
            EngineHost.Run(6f, 0.5f);
            score.HittableHasDied(enemy);
            Assert.Equal(600, score.Points);
            Assert.Equal(4, score.NbKilled);
            Assert.Equal(new[] { "points 100 x1", "multiplier 1>2", "points 100 x2", "KS_TRIPLE", "points 100 x2", "multiplier 2>1", "points 100 x1" }, heard);
        }
    }
}
