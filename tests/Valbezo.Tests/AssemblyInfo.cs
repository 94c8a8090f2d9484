using System.Reflection;
using Xunit;
using Xunit.Sdk;

// The engine world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Valbezo.Tests.GameStaticsReset]

namespace Valbezo.Tests
{
    // The last test's scene is left as the game leaves one, so its objects let go of the static events;
    // a popup left open must not keep the next test paused, nor earned XP show in the next.
    public class GameStaticsResetAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            InGameScene.WillExitInGameScene();
            InGameScene.HasExitedInGameScene();
            InGameScene.Paused = false;
            typeof(ScoreManager).GetProperty("TotalXp").SetValue(null, 0);
        }
    }
}
