using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class GiftTests
    {
        [Fact]
        public void WarGoodiesAreDrawnByWeightAndCountedPerCollectionUpToTheMaximum()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            WarGoodiesManager goodies = new GameObject("Goodies").AddComponent<WarGoodiesManager>();
            EngineHost.Step(0.1f);
            int[] earned = new int[3];
            System.Action<int, int> listener = (collection, goody) => earned[collection]++;
            WarGoodiesManager.WarGoodyHasBeenEarned += listener;
            Random.seed = 7;
            for (int i = 0; i < 90; i++)
            {
                goodies.GiveAWarGoody();
            }
            WarGoodiesManager.WarGoodyHasBeenEarned -= listener;

            // The three collections weigh the same; none holds more than 24 goodies.
            for (int collection = 0; collection < 3; collection++)
            {
                Assert.InRange(earned[collection], 15, 45);
                Assert.Equal(System.Math.Min(earned[collection], 24), goodies.GetWarGoodyCollectionNumber(collection));
            }
            Assert.Equal(0, WarGoodiesManager.RandomIndex(1f, 0f, 0f));
            Assert.Equal(2, WarGoodiesManager.RandomIndex(0f, 0f, 5f));
        }
    }
}
