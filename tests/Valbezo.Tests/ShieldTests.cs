using System;
using UnityEngine;
using Valbezo.Game;
using Xunit;

namespace Valbezo.Tests
{
    public class ShieldTests
    {
        [Fact]
        public void TheShieldKeepsItsHpBetweenRunsAndHealsOneHpEveryFourMinutes()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldHp", 50);
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldDate", DateTime.Now.AddMinutes(-9).Ticks.ToString());
            ValbezoGame.SaveGame();
            ValbezoGame.LoadGame();

            new GameObject("Shield").AddComponent<ShieldManager>();
            EngineHost.Step(0.1f);
            Assert.Equal(52, ShieldManager.ShieldHp);
            Assert.InRange(ShieldManager.TimeBeforeNextHeal.TotalMinutes, 2.9, 3.0);

            ShieldManager.Instance.MissionIsOver(99);
            ValbezoGame.LoadGame();
            Assert.Equal(99, ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "LastBunkerShieldHp", 0));
            ShieldManager.Instance.Repair();
            Assert.Equal(100, ShieldManager.ShieldHp);
            Assert.Equal(TimeSpan.Zero, ShieldManager.TimeBeforeNextHeal);
        }
    }
}
