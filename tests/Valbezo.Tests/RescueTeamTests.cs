/*
 * Checks that the rescue team registers with InGameScene, switches its renderers and blends the
 * global fog density toward its own value on showing and back on hiding. RescueScene builds the
 * team inactive, fills its private FogInfo by reflection and activates it, and Dispose leaves the
 * mission after each test.
 */
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class RescueTeamTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the class instance after each test, so every test here ends by leaving
        /// the mission.
        /// </summary>
        public void Dispose()
        {
            ScoreTests.LeaveMission();
        }

        // The scene's rescue team: fog 0.5 in 2 s, back in 1 s; one visible soldier.
        internal static RescueTeam RescueScene()
        {
            // Fog off at density 0.1 is the baseline the team's fog blends from and back to.
            RenderSettings.fog = false;
            RenderSettings.fogDensity = 0.1f;
            GameObject go = new GameObject("RescueTeam");
            go.SetActive(false);
            new GameObject("Soldier").AddComponent<Renderer>().transform.parent = go.transform;
            RescueTeam rescueTeam = go.AddComponent<RescueTeam>();
            // FogInfo is a private nested type, so it is built and filled through reflection;
            // InvariantCulture keeps "0.5" parsing as one half under any locale.
            object fog = typeof(RescueTeam).GetNestedType("FogInfo", System.Reflection.BindingFlags.NonPublic).GetConstructor(System.Type.EmptyTypes).Invoke(null);
            foreach (string[] field in new[] { new[] { "_fogDensity", "0.5" }, new[] { "_arrivalDuration", "2" }, new[] { "_endDuration", "1" } })
            {
                fog.GetType().GetField(field[0], System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(fog, float.Parse(field[1], System.Globalization.CultureInfo.InvariantCulture));
            }
            EngineHost.SetField(rescueTeam, "_fog", fog);
            go.SetActive(true);
            return rescueTeam;
        }

        [Fact]
        public void TheRescueTeamShowsWithItsFogAndHidesAsTheFogClears()
        {
            EngineHost.Reset();
            ScoreTests.LeaveMission();
            RescueTeam rescueTeam = RescueScene();
            Assert.Same(rescueTeam, InGameScene.Instance.RescueTeamInstance);
            RescueTeam.Hide(true, true);
            Assert.False(rescueTeam.GetComponentInChildren<Renderer>().enabled);

            RescueTeam.Hide(false);
            Assert.True(rescueTeam.GetComponentInChildren<Renderer>().enabled);
            Assert.True(RenderSettings.fog);
            // Showing blends from 0.1 to 0.5 over 2 s, so after 1 s the density is 0.1 + 0.4 × 1/2
            // = 0.3.
            EngineHost.Run(1f, 0.25f);
            Assert.Equal(0.3f, RenderSettings.fogDensity, 3);
            EngineHost.Run(1.5f, 0.25f);
            Assert.Equal(0.5f, RenderSettings.fogDensity, 3);

            RescueTeam.Hide(true);
            // Hiding runs back over 1 s: after 0.5 s it is 0.5 − 0.4 × 0.5 = 0.3, and at the end
            // 0.1 with fog switched off.
            EngineHost.Run(0.5f, 0.25f);
            Assert.Equal(0.3f, RenderSettings.fogDensity, 3);
            EngineHost.Run(1f, 0.25f);
            Assert.Equal(0.1f, RenderSettings.fogDensity, 3);
            Assert.False(RenderSettings.fog);
        }
    }
}
