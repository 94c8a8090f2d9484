using System.Reflection;
using Xunit;
using Xunit.Sdk;

// The engine world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Valbezo.Tests.GameStaticsReset]

namespace Valbezo.Tests
{
    // A popup left open by one test must not keep the next one paused, nor earned XP show in the next.
    public class GameStaticsResetAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            InGameScene.Paused = false;
            typeof(ScoreManager).GetProperty("TotalXp").SetValue(null, 0);
        }
    }
}
