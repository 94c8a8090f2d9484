using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps track of points, kill streaks, multipliers, dollars, medals and experience over a mission
/// </summary>
public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Serializable so the Inspector can edit a list of pairs, each linking a kill streak threshold
    /// to a localization id.
    /// </summary>
    [System.Serializable]
    private class KillStreakMention
    {
        public int killStreakThreshold;
        public string localizationId;
    }

    /// <summary>
    /// A rank the player can reach with experience
    /// </summary>
    public class Level
    {
        public string levelKeyLoc;
        public string levelSpriteName;
        /// <summary>
        /// The rank threshold comes from upToXp.
        /// </summary>
        public int xpThreshold;
        private KeyValuePair<string, int>[] _shopGifts;

        /// <summary>
        /// With params, callers may list any number of shop gifts. When none are passed, _shopGifts
        /// is an empty array, not null.
        /// </summary>
        public Level(string name, string spriteName, int upToXp, params KeyValuePair<string, int>[] shopItemGifts)
        {
            levelKeyLoc = name;
            levelSpriteName = spriteName;
            xpThreshold = upToXp;
            _shopGifts = shopItemGifts;
        }

        /// <summary>
        /// A level given by two score thresholds; a negative second threshold means no upper bound.
        /// </summary>
        public Level(int scoreThreshold, int nextScoreThreshold)
        {
            xpThreshold = scoreThreshold;
            _nextScoreThreshold = nextScoreThreshold;
        }

        private int _nextScoreThreshold;
    }

    /// <summary>
    /// Snapshot of the player rank
    /// </summary>
    public class LevelInfo
    {
        public string keyLoc;
        public string spriteName;
        public int nextLevelXp;
        public int currentXp;
        public int levelIndex;
    }

    public enum EMedal
    {
        E_MEDAL_SERVICE_CROSS,
        E_MEDAL_SERVICE_STAR,
        E_MEDAL_SOLDIER_MEDAL,
    }

    /// <summary>
    /// Gives both the old and new multiplier, so listeners can tell a rise from a drop.
    /// </summary>
    public delegate void MultiplierHasChanged(int oldMultiplier, int newMultiplier);
    /// <summary>
    /// deadObject is the hittable whose death earned the points.
    /// </summary>
    public delegate void PointsHaveBeenEarned(int nbPoints, int currentMultipler, Hittable deadObject);
    public delegate void DollarsHaveBeenEarned(int nbDollars, Crate sender);
    /// <summary>
    /// Listeners receive only the localization id, not the streak count.
    /// </summary>
    public delegate void killStreakMentionHaveBeenEarned(string locId);

    [SerializeField]
    private GameplayTimer killStreakTimer;
    [SerializeField]
    private GameplayTimer multiplierTimer;
    [SerializeField]
    private AudioClip[] _multipliersSounds;
    private bool useMultiplier;
    [SerializeField]
    private List<int> killStreakThresholds;
    [SerializeField]
    private List<KillStreakMention> killStreakMentions;
    private Dictionary<int, string> killStreakMentionsByThreshold;

    private int _nbKilledThisMission;
    private int _nbPoints;
    private int _nbUsedContinues;
    private bool _missionHasBeenSurrendered;
    private int _highScoreInThisMission;
    private bool _isHighScore;
    private int _nbDollarsInCrate;
    private int _nbAllBonus;
    private int _nbBonusDollars;
    private int _nbXpEarned;
    private LevelInfo _previousLevelInfo;
    private int _currentMultiplicator;
    private int _currentKillStreak;
    private float _missionTime;
    private bool _hasEarnedServiceCross;
    private bool _hasEarnedServiceStar;
    private bool _hasEarnedSoldierMedal;
    private bool _hasJustEarnedServiceCross;
    private bool _hasJustEarnedServiceStar;
    private bool _hasJustEarnedSoldierMedal;
    private bool _hasProcessEndMission;
    private bool _hasBeenPromotedThisMission;
    private bool _hasEarnedWarGoodyInThisMission;
    private int _warGoodyCollectionIndex;
    private int _warGoodyIndex;
    private bool _registeredOnExitScene;

    /// <summary>
    /// Accessor to get root of scene
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    public event MultiplierHasChanged MultiplierHasChangedEvent;
    public event PointsHaveBeenEarned PointsHaveBeenEarnedEvent;
    public event DollarsHaveBeenEarned DollarsHaveBeenEarnedEvent;
    public event killStreakMentionHaveBeenEarned killStreakMentionHaveBeenEarnedEvent;

    /// <summary>
    /// Write-only. The snapshot is set from outside and read only inside this class.
    /// </summary>
    public LevelInfo PreviousLevelInfo
    {
        set
        {
            _previousLevelInfo = value;
        }
    }

    /// <summary>
    /// Static, so the value is shared by every ScoreManager and survives scene loads.
    /// </summary>
    public static int TotalXp { get; private set; }

    public static int LevelIndex { get; private set; }

    #region Weapons
    /// <summary>
    /// Where a debug cheat missile lands.
    /// </summary>
    public enum ECheatMissile
    {
        E_TOP_LEFT_CORNER,
        E_TOP_RIGHT_CORNER,
        E_ON_GENERAL,
    }

    private static ScoreManager _instance = null;

    /// <summary>
    /// The score manager of the scene in progress, or null.
    /// </summary>
    public static ScoreManager getInstance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Set when a shot lands without the fire-control bonus.
    /// </summary>
    [HideInInspector]
    public bool hit;

    [HideInInspector]
    public ECheatMissile cheatMissile;

    /// <summary>
    /// Gameplay items active in this mission.
    /// </summary>
    [HideInInspector]
    public GameplayItem[] gameplayItems;
    #endregion
}
