using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void WorldSteps()
        {
            EngineHost.Reset();
            EngineHost.Step(0.1f);
            Assert.Equal(1, Time.frameCount);
        }
    }
}
