using System;

/// <summary>
/// Game data kept across scenes: tutorial progress flags, game configuration and the ways into
/// the running scene and the framework.
/// </summary>
public class GameData
{
    public class GameConfig
    {
        public bool useScrollWheel;
    }

    private static GameData _instance = new GameData();

    public bool launchTutoMission1;
    public bool launchTutoMission2;
    public bool displayTutoUpgradingTank;
    public GameConfig gameConfig = new GameConfig();

    public static GameData GetInstance()
    {
        return _instance;
    }

    public static Boot GetFrameworkInstance()
    {
        return Boot.GetInstance();
    }

    public InGameScene.InGameSceneAccessor GetInGameSceneAccessor()
    {
        throw new NotImplementedException();
    }

    public int GetCurrentMission()
    {
        throw new NotImplementedException();
    }
}
