/*
 * Scores a mission from kills, kill streaks and crate money, then at mission end turns the result
 * into medals, a high score, bonus dollars and experience, which it stores and shows on the result
 * panel. Awake builds the lookup from streak count to mention, loads experience and subscribes to
 * character, crate, wave, goody and scene-exit events. OnStartExitScene undoes those subscriptions
 * once, and OnDestroy calls it again as a fallback. Each death goes through HittableHasDied, which
 * raises the streak, may raise the multiplier and adds points. Two timers that Update advances
 * later drop the streak and the multiplier back. MissionHasFinished runs once, and its
 * _hasProcessEndMission flag stops the mission clock and makes later deaths count for nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Valbezo.Game;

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
        /// <summary>
        /// Reaching exactly this streak count raises the mention. Higher streaks do not raise it
        /// again.
        /// </summary>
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
            // The params array is stored as given, so every Level built with arguments shares
            // nothing with other levels.
            _shopGifts = shopItemGifts;
        }

        public KeyValuePair<string, int>[] ShopGifts
        {
            get
            {
                return _shopGifts;
            }
        }
    }

    /// <summary>
    /// Snapshot of the player rank
    /// </summary>
    public class LevelInfo
    {
        public string keyLoc;
        public string spriteName;
        /// <summary>
        /// At the top rank this holds the rank's own threshold, since there is no next rank.
        /// </summary>
        public int nextLevelXp;
        public int currentXp;
        public int levelIndex;
    }

    /// <summary>
    /// The member names become part of the stored medal keys, so renaming a member makes an earned
    /// medal read as not owned.
    /// </summary>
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
    /// <summary>
    /// Built in Awake. When two mentions share a threshold, the one later in the list wins.
    /// </summary>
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

    /// <summary>
    /// The same key is used to load experience and to save it at mission end.
    /// </summary>
    public const string kTotalXpKey = "TotalXp";

    public int Points
    {
        get
        {
            return _nbPoints;
        }
    }

    public int Multiplier
    {
        get
        {
            return _currentMultiplicator;
        }
    }

    // The player reached a new rank at the end of this mission.
    public bool HasBeenPromotedThisMission
    {
        get
        {
            return _hasBeenPromotedThisMission;
        }
    }

    public int NbKilled
    {
        get
        {
            return _nbKilledThisMission;
        }
    }

    /// <summary>
    /// The rank reached with that much experience, and the experience the next rank needs.
    /// </summary>
    public static LevelInfo GetLevelInfo(int xp)
    {
        Level[] levels = StaticGameData.levels;
        int index = 0;
        // The search stops at the last rank whose threshold is at or below xp. With thresholds 0,
        // 100 and 300, xp 150 gives index 1. The list must not be empty, and an xp below the first
        // threshold still gives index 0.
        while (index + 1 < levels.Length && levels[index + 1].xpThreshold <= xp)
        {
            index++;
        }
        LevelInfo info = new LevelInfo();
        info.keyLoc = levels[index].levelKeyLoc;
        info.spriteName = levels[index].levelSpriteName;
        // With those thresholds, xp 150 gives 300, while xp 500 sits on the last rank and gives
        // that rank's own 300.
        info.nextLevelXp = index + 1 < levels.Length ? levels[index + 1].xpThreshold : levels[index].xpThreshold;
        info.currentXp = xp;
        info.levelIndex = index;
        return info;
    }

    static ScoreManager()
    {
        // Runs before the class is first used, so TotalXp and LevelIndex hold the stored values
        // even before any ScoreManager wakes.
        LoadXp();
    }

    /// <summary>
    /// Experience and rank as saved.
    /// </summary>
    public static void LoadXp()
    {
        // Reads 0 when nothing has been stored yet.
        TotalXp = ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kTotalXpKey, 0);
        LevelIndex = GetLevelInfo(TotalXp).levelIndex;
    }

    #region Monobehaviour
    void Awake()
    {
        // The static instance points at the newest manager until OnStartExitScene clears it.
        _instance = this;
        InGameScene.Instance.ScoreManagerInstance = this;
        _accessor = InGameScene.Instance.accessor;
        killStreakMentionsByThreshold = new Dictionary<int, string>();
        foreach (KillStreakMention mention in killStreakMentions)
        {
            killStreakMentionsByThreshold[mention.killStreakThreshold] = mention.localizationId;
        }
        _currentMultiplicator = 1;
        // Reloads here so that a new scene sees the value saved at the end of the previous
        // mission.
        LoadXp();

        killStreakTimer.timerEndedEvent += KillStreakHasEnded;
        multiplierTimer.timerEndedEvent += MultiplierHasEnded;
        Character.SomethingHappenToAnyCharacter += ACharacterHasDied;
        Crate.RewardEvent += CrateRewardHasBeenEarned;
        WaveManager.MissionHasFinishedEvent += MissionHasFinished;
        WaveManager.ContinueHasBeenUsedEvent += ContinueHasBeenUsed;
        WaveManager.MissionHasBeenSurrendered += MissionHasBeenSurrendered;
        WarGoodiesManager.WarGoodyHasBeenEarned += WarGoodyHasBeenEarned;
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        _registeredOnExitScene = true;
    }

    void Update()
    {
        // The mission clock stops while paused and after the mission has ended. The two timers
        // advance only through the calls below.
        if (!InGameScene.Paused && !_hasProcessEndMission)
        {
            _missionTime += Time.deltaTime;
        }
        killStreakTimer.Update();
        multiplierTimer.Update();
    }

    void OnDestroy()
    {
        OnStartExitScene();
    }

    private void OnStartExitScene()
    {
        // Makes a second call a no-op, so OnDestroy after a scene exit does not unsubscribe twice
        // or dismiss the accessor again.
        if (!_registeredOnExitScene)
        {
            return;
        }
        _registeredOnExitScene = false;
        killStreakTimer.timerEndedEvent -= KillStreakHasEnded;
        multiplierTimer.timerEndedEvent -= MultiplierHasEnded;
        Character.SomethingHappenToAnyCharacter -= ACharacterHasDied;
        Crate.RewardEvent -= CrateRewardHasBeenEarned;
        WaveManager.MissionHasFinishedEvent -= MissionHasFinished;
        WaveManager.ContinueHasBeenUsedEvent -= ContinueHasBeenUsed;
        WaveManager.MissionHasBeenSurrendered -= MissionHasBeenSurrendered;
        WarGoodiesManager.WarGoodyHasBeenEarned -= WarGoodyHasBeenEarned;
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        _accessor.DismissAccessor();
        if (_instance == this)
        {
            _instance = null;
        }
    }
    #endregion

    #region In mission
    private void ACharacterHasDied(GameObject character, Character.ECharacterEventType eEventType)
    {
        // Only deaths count, and only before the mission has ended. The dead character must carry
        // a Hittable for the points to be read.
        if (eEventType == Character.ECharacterEventType.E_CHARACTER_EVENT_DIED && !_hasProcessEndMission)
        {
            HittableHasDied(character.GetComponent<Hittable>());
        }
    }

    /// <summary>
    /// A kill feeds the streak (which raises the multiplier at each threshold) and scores the
    /// hittable's points times the multiplier.
    /// </summary>
    public void HittableHasDied(Hittable deadObject)
    {
        _nbKilledThisMission++;
        _currentKillStreak++;
        // Each kill restarts the streak timer, so the streak resets only after a full timer period
        // with no kill.
        killStreakTimer.ResetTimer();

        string locId;
        if (killStreakMentionsByThreshold.TryGetValue(_currentKillStreak, out locId) && killStreakMentionHaveBeenEarnedEvent != null)
        {
            killStreakMentionHaveBeenEarnedEvent(locId);
        }

        // The multiplier is the index of the highest threshold reached plus 2. With ascending
        // thresholds 5, 10 and 20, a streak of 10 finds index 1 and asks for a multiplier of 3,
        // and the first threshold gives 2. The multiplier only rises here, never falls.
        int step = killStreakThresholds.FindLastIndex(threshold => threshold <= _currentKillStreak);
        if (step >= 0 && step + 2 > _currentMultiplicator)
        {
            SetMultiplier(step + 2);
            // One sound per threshold, indexed the same way as killStreakThresholds.
            audio.PlayOneShot(_multipliersSounds[step]);
            // The multiplier timer restarts only on a rise, so kills at an unchanged multiplier do
            // not extend it.
            multiplierTimer.ResetTimer();
        }

        // The rise comes before this line, so the kill that reaches a threshold already scores at
        // the new multiplier. For example, 50 points at multiplier 3 add 150. The event reports
        // the base points and the multiplier rather than their product.
        _nbPoints += deadObject.points * _currentMultiplicator;
        if (PointsHaveBeenEarnedEvent != null)
        {
            PointsHaveBeenEarnedEvent(deadObject.points, _currentMultiplicator, deadObject);
        }
    }

    private void SetMultiplier(int multiplier)
    {
        int oldMultiplier = _currentMultiplicator;
        _currentMultiplicator = multiplier;
        useMultiplier = multiplier > 1;
        // Listeners hear only real changes. Ending the multiplier timer while already at 1 raises
        // nothing.
        if (oldMultiplier != multiplier && MultiplierHasChangedEvent != null)
        {
            MultiplierHasChangedEvent(oldMultiplier, multiplier);
        }
    }

    private void KillStreakHasEnded()
    {
        _currentKillStreak = 0;
    }

    private void MultiplierHasEnded()
    {
        SetMultiplier(1);
    }

    private void CrateRewardHasBeenEarned(Crate sender, CratePattern.ERewardType eRewardType, int amount)
    {
        if (eRewardType == CratePattern.ERewardType.E_MONEY)
        {
            // Crate dollars are only counted here. At mission end they go into the displayed
            // total, but AddMoney receives only the score bonus.
            _nbDollarsInCrate += amount;
            if (DollarsHaveBeenEarnedEvent != null)
            {
                DollarsHaveBeenEarnedEvent(amount, sender);
            }
        }
    }

    private void ContinueHasBeenUsed()
    {
        _nbUsedContinues++;
    }

    private void MissionHasBeenSurrendered()
    {
        _missionHasBeenSurrendered = true;
    }

    private void WarGoodyHasBeenEarned(int collectionIndex, int warGoodyIndex)
    {
        _hasEarnedWarGoodyInThisMission = true;
        _warGoodyCollectionIndex = collectionIndex;
        _warGoodyIndex = warGoodyIndex;
    }
    #endregion

    #region End of mission
    /// <summary>
    /// Once a mission: medals against the map's thresholds, high score, bonus dollars and
    /// experience; everything is saved and handed to the result panel.
    /// </summary>
    private void MissionHasFinished(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
        // Any later finish signal is ignored, so rewards and saves happen once per mission.
        if (_hasProcessEndMission)
        {
            return;
        }
        _hasProcessEndMission = true;
        UserSettings settings = ValbezoGame._Settings;
        string mapName = Application.loadedLevelName;
        bool hard = missionDescription.missionType == WaveManager.EMission.E_MISSION_HARD;
        // A surrendered mission counts as lost even when the wave manager reports victory.
        bool victory = bVictory && !_missionHasBeenSurrendered;
        Bunker bunker = _accessor.GetBunkerAccessor();

        StaticGameData.MapInfo mapInfo;
        // An unknown map leaves mapInfo null: no medals, no first-win reward, and no goals on the
        // panel.
        StaticGameData.mapInfoByMapName.TryGetValue(mapName, out mapInfo);
        bool firstWin = false;
        if (victory && mapInfo != null)
        {
            // The old flag is read before it is set to true, so firstWin is true only on the first
            // stored victory on this map.
            firstWin = !settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "Won_" + mapName, false);
            settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "Won_" + mapName, true);
            if (firstWin && mapInfo.GivingAirSupportItem)
            {
                ((Valbezo.ShopItem)Valbezo.Shop.kShopData[StaticGameData.airSupportItemNames[(int)mapInfo.GivenAirSupportItem]]).Give(1, false);
            }
            // Each medal has its own goal: kills against serviceCrossAmount, points against
            // serviceStarAmount and remaining bunker hit points against soldierMedalAmount.
            _hasJustEarnedServiceCross = EarnMedal(mapName, EMedal.E_MEDAL_SERVICE_CROSS, _nbKilledThisMission >= mapInfo.serviceCrossAmount, out _hasEarnedServiceCross);
            _hasJustEarnedServiceStar = EarnMedal(mapName, EMedal.E_MEDAL_SERVICE_STAR, _nbPoints >= mapInfo.serviceStarAmount, out _hasEarnedServiceStar);
            _hasJustEarnedSoldierMedal = EarnMedal(mapName, EMedal.E_MEDAL_SOLDIER_MEDAL, bunker.hitPointProperties.CurrentHitPoints >= mapInfo.soldierMedalAmount, out _hasEarnedSoldierMedal);
        }

        int highScore = settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "HighScore_" + mapName, 0);
        // A score that only equals the stored best is not a high score. Stored 1200 and 1500
        // points give true and store 1500.
        _isHighScore = _nbPoints > highScore;
        _highScoreInThisMission = Mathf.Max(highScore, _nbPoints);
        settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "HighScore_" + mapName, _highScoreInThisMission);

        // The cast truncates. For example, 1500 points with a factor of 0.1 give 150 dollars.
        _nbBonusDollars = (int)(_nbPoints * (hard ? StaticGameData.scoreToDollarBonusFactorHard : StaticGameData.scoreToDollarBonusFactorEasy));
        _nbAllBonus = _nbBonusDollars + _nbDollarsInCrate;
        Valbezo.Shop.Instance.AddMoney(_nbBonusDollars);

        // Experience is the score times the difficulty factor, plus the map's first-win extra.
        // mapInfo is read only when firstWin is true, which requires a known map.
        _nbXpEarned = (int)(_nbPoints * (hard ? StaticGameData.scoreToXpFactorHard : StaticGameData.scoreToXpFactorEasy)) + (firstWin ? mapInfo.additionalXpAtFirstWin : 0);
        // Without a snapshot set from outside, the rank before this mission's experience is used.
        if (_previousLevelInfo == null)
        {
            _previousLevelInfo = GetLevelInfo(TotalXp);
        }
        TotalXp += _nbXpEarned;
        LevelIndex = GetLevelInfo(TotalXp).levelIndex;
        settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kTotalXpKey, TotalXp);
        // Each rank crossed gives its gifts once. Going from index 1 to index 3 gives the gifts of
        // ranks 2 and 3, and staying on the same rank gives none.
        for (int level = _previousLevelInfo.levelIndex + 1; level <= LevelIndex; level++)
        {
            _hasBeenPromotedThisMission = true;
            if (StaticGameData.levels[level].ShopGifts != null)
            {
                foreach (KeyValuePair<string, int> gift in StaticGameData.levels[level].ShopGifts)
                {
                    ((Valbezo.ShopItem)Valbezo.Shop.kShopData[gift.Key]).Give(gift.Value, false);
                }
            }
        }

        // The shield points left on the bunker are passed on at mission end.
        ShieldManager.Instance.MissionIsOver(bunker.shieldPointProperties.CurrentHitPoints);
        PlayerProfile.Instance.AddMissionTotals((int)_missionTime, _nbPoints, _nbKilledThisMission, _nbAllBonus);
        // Saved after every stored value above has been written.
        ValbezoGame.SaveGame();

        // The panel is optional. Without one, the rewards are still stored and saved.
        ResultPanelBFF resultPanel = (ResultPanelBFF)FindObjectOfType(typeof(ResultPanelBFF));
        if (resultPanel != null)
        {
            resultPanel.setWinState(victory);
            resultPanel.ScoreCount = _nbPoints;
            resultPanel.EnemiesCount = _nbKilledThisMission;
            resultPanel.BunkerStatusCount = bunker.hitPointProperties.CurrentHitPoints;
            resultPanel.HighScoreCount = _highScoreInThisMission;
            resultPanel.isHighScore = _isHighScore;
            resultPanel.MoneyWon = _nbAllBonus;
            // Minutes and seconds from the truncated clock. For example, 125.7 s shows as 02:05.
            resultPanel.TimeCount = string.Format("{0:00}:{1:00}", (int)_missionTime / 60, (int)_missionTime % 60);
            if (mapInfo != null)
            {
                resultPanel.EnemiesGoal = mapInfo.serviceCrossAmount;
                resultPanel.ScoreGoal = mapInfo.serviceStarAmount;
                resultPanel.BunkerStatusGoal = mapInfo.soldierMedalAmount;
                // The panel shows the air support item only when the first-win gift was actually
                // given.
                resultPanel.SetAirSupportGiven(firstWin && mapInfo.GivingAirSupportItem, mapInfo.GivenAirSupportItem);
            }
            resultPanel.JustWonMedal(EMedal.E_MEDAL_SERVICE_CROSS, _hasJustEarnedServiceCross);
            resultPanel.JustWonMedal(EMedal.E_MEDAL_SERVICE_STAR, _hasJustEarnedServiceStar);
            resultPanel.JustWonMedal(EMedal.E_MEDAL_SOLDIER_MEDAL, _hasJustEarnedSoldierMedal);
            resultPanel.SetAlreadyWonMedal(EMedal.E_MEDAL_SERVICE_CROSS, _hasEarnedServiceCross);
            resultPanel.SetAlreadyWonMedal(EMedal.E_MEDAL_SERVICE_STAR, _hasEarnedServiceStar);
            resultPanel.SetAlreadyWonMedal(EMedal.E_MEDAL_SOLDIER_MEDAL, _hasEarnedSoldierMedal);
            resultPanel.SetWarGoodyEarned(_hasEarnedWarGoodyInThisMission, _warGoodyCollectionIndex, _warGoodyIndex);
        }
    }

    /// <summary>
    /// Whether the medal is won for the first time; alreadyWon tells if it is owned now.
    /// </summary>
    private bool EarnMedal(string mapName, EMedal medal, bool won, out bool alreadyWon)
    {
        // The key combines the map name and the medal's enum name, so each map keeps its own
        // medals.
        string key = "Medal_" + mapName + "_" + medal;
        bool owned = ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, key, false);
        // Once a medal is stored as owned it stays owned, because a lost mission writes true ||
        // false.
        alreadyWon = owned || won;
        ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, key, alreadyWon);
        // True only when the medal is won now and was not owned before. For example, not owned and
        // won returns true, while owned and won returns false.
        return won && !owned;
    }
    #endregion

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
