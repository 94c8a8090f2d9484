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

    /// <summary>
    /// One accessor, kept: it always reaches the scene in progress.
    /// </summary>
    private InGameScene.InGameSceneAccessor _inGameSceneAccessor;

    public InGameScene.InGameSceneAccessor GetInGameSceneAccessor()
    {
        if (_inGameSceneAccessor == null)
        {
            _inGameSceneAccessor = new InGameScene.InGameSceneAccessor();
        }
        return _inGameSceneAccessor;
    }

    /// <summary>
    /// The mission being played: the index in the campaign of the map MissionVariables was given
    /// before the scene loaded.
    /// </summary>
    public int GetCurrentMission()
    {
        return Array.FindIndex(StaticGameData.mapInfos, mapInfo => mapInfo.mapName == MissionVariables.Instance.nextMap);
    }
}
