/*
 * Serializable property blocks that Character shows in the inspector: speed, walking, shooting,
 * loot, hit response and end-game animations. Each animation list is typed as one comma-separated
 * string and split by the Character helpers in Init; hit and death names are then keyed by
 * AmmoType in list order. The walk and shoot blocks keep the Character passed to Init, so setting
 * their CurrentAnimationName also plays that clip. Init has to run before any of these names are
 * read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TeamUtility.IO;

[System.Serializable]
public class SpeedProperties
{
    [SerializeField]
    private float _speed = 0;
    /// <summary>
    /// Static, so one ratio scales the speed of every character at once.
    /// </summary>
    private static float _speedRatioFromSuperPowerAnimation = 1.0f;

    public static float SpeedRatioFromSuperPowerAnimation
    {
        set
        {
            _speedRatioFromSuperPowerAnimation = value;
        }
    }

    private bool _frozen = false;
    public bool Frozen
    {
        get
        {
            return _frozen;
        }
        set
        {
            _frozen = value;
        }
    }

    /// <summary>
    /// Units a second: 0 while frozen, else the speed times the shared ratio.
    /// </summary>
    public float Speed
    {
        get
        {
            // Example: a speed of 2 with a ratio of 0.5 covers 1 unit a second; a frozen character
            // always gets 0.
            return _frozen ? 0.0f : _speed * _speedRatioFromSuperPowerAnimation;
        }
    }
}

[System.Serializable]
public class WalkProperties
{

    private Character _character;

    [SerializeField]
    private string _walkAnimationNames;

    private List<string> _walkAnimationNamesList;

    [SerializeField]
    private string _hitAnimationNames;

    private List<string> _hitAnimationNamesList;

    private Dictionary<AmmoType, string> _hitAnimationNamesDictionary;

    [SerializeField]
    private float _distancePerFrame;

    [HideInInspector]
    public float _timePerMeterFrame;

    [SerializeField]
    private string _enterTeleportAnimationName;
    [SerializeField]
    private string _leaveTeleportAnimationName;

    private string _currentWalkAnimationName;

    public void Init(Character character)
    {
        _character = character;
        _walkAnimationNamesList = Character.SplitNames(_walkAnimationNames);
        // Picked once, at Init; an empty list gives null, and PlayAnimation then does nothing.
        _currentWalkAnimationName = Character.PickName(_walkAnimationNamesList);
        InitHitAnimation();
    }

    /// <summary>
    /// The hit names follow the AmmoType order.
    /// </summary>
    private void InitHitAnimation()
    {
        _hitAnimationNamesList = Character.SplitNames(_hitAnimationNames);
        _hitAnimationNamesDictionary = Character.NamesByAmmoType(_hitAnimationNamesList);
    }

    public string HitAnimationName(AmmoType ammoType)
    {
        string name;
        // TryGetValue leaves the name null when the ammo type has no entry, so no hit animation
        // plays.
        _hitAnimationNamesDictionary.TryGetValue(ammoType, out name);
        return name;
    }

    public string CurrentAnimationName
    {
        get
        {
            return _currentWalkAnimationName;
        }
        set
        {
            _currentWalkAnimationName = value;
            // Setting the name plays the clip at once. Assigning the current value to itself
            // restarts the cross-fade, as CharacterControllerWalking.OnEnable does.
            _character.PlayAnimation(value);
        }
    }
}

[System.Serializable]
public class ShootProperties
{

    [SerializeField]
    private DamageProperties _damage;

    [SerializeField]
    private float _shootCooldown;

    [SerializeField]
    private GameObject _projectilePrefab;

    [SerializeField]
    private GameObject _hitBunkerFxPrefab;

    [SerializeField]
    private GameObject _fireFxPrefab;

    [SerializeField]
    private float _timeOffsetSinceAnimationStart;

    [SerializeField]
    private float _projectileSpeed;

    private Character _character;

    [SerializeField]
    private string _fireAnimationNames;

    private List<string> _fireAnimationNamesList;

    [SerializeField]
    private string _standAnimationNames;

    private List<string> _standAnimationNamesList;

    [SerializeField]
    private string _hitAnimationNames;

    private List<string> _hitAnimationNamesList;

    private Dictionary<AmmoType, string> _hitAnimationNamesDictionary;

    /// <summary>
    /// -1 means no spot is reserved; Character.OnEnable sets both spots back to -1.
    /// </summary>
    [HideInInspector]
    public int shootSpot = -1;
    [HideInInspector]
    public int noStopShootSpot = -1;
    [HideInInspector]
    public NoStopShootZone noStopShootZone = null;
    /// <summary>
    /// When this is a ShootZone that is cover, Character.HandleCover can trigger its cover
    /// feedback.
    /// </summary>
    public DestinationZone shootZoneDestination = null;
    private string _currentStandAnimationName;

    public float ShootCooldown
    {
        get
        {
            return _shootCooldown;
        }
        set
        {
            _shootCooldown = value;
        }
    }

    public DamageProperties Damage { get { return _damage; } }
    public GameObject ProjectilePrefab { get { return _projectilePrefab; } }
    public GameObject HitBunkerFxPrefab { get { return _hitBunkerFxPrefab; } }
    public GameObject FireFxPrefab { get { return _fireFxPrefab; } }
    public float TimeOffsetSinceAnimationStart { get { return _timeOffsetSinceAnimationStart; } }
    public float ProjectileSpeed { get { return _projectileSpeed; } }

    public string FireAnimationName
    {
        get
        {
            // Picks again on every read, so two reads may give different names.
            return Character.PickName(_fireAnimationNamesList);
        }
    }

    private void InitHitAnimation()
    {
        _hitAnimationNamesList = Character.SplitNames(_hitAnimationNames);
        _hitAnimationNamesDictionary = Character.NamesByAmmoType(_hitAnimationNamesList);
    }

    public string CurrentAnimationName
    {
        get
        {
            return _currentStandAnimationName;
        }
        set
        {
            _currentStandAnimationName = value;
            _character.PlayAnimation(value);
        }
    }

    /// <summary>
    /// A stand cycle is over: the next one plays a stand animation picked at random.
    /// </summary>
    public void HasFinishStandCycle()
    {
        // An empty stand list gives null, and no clip plays.
        CurrentAnimationName = Character.PickName(_standAnimationNamesList);
    }

    public void Init(Character character)
    {
        _character = character;
        _fireAnimationNamesList = Character.SplitNames(_fireAnimationNames);
        _standAnimationNamesList = Character.SplitNames(_standAnimationNames);
        InitHitAnimation();
    }
}

[System.Serializable]
public class LootProperties
{
    public CratePattern cratePattern;
    /// <summary>
    /// A percentage from 0 to 100, compared with Random.value * 100 in Character.SpecificDeath.
    /// </summary>
    public float lootChancePercentage;

    public LootProperties(CratePattern cratePattern, float lootChancePercentage)
    {
        this.cratePattern = cratePattern;
        this.lootChancePercentage = lootChancePercentage;
    }

    public LootProperties()
    {
    }
}

[System.Serializable]
public class HitProperties
{
    public GameObject hitPrefab;
    public GameObject fatalHitPrefab;

    [SerializeField]
    private string _deathAnimationNames;

    [SerializeField]
    public GameObject _healthyState;

    [SerializeField]
    public GameObject _destructionState;

    [SerializeField]
    private List<ParticleSystem> _particlesToLaunch;

    [SerializeField]
    private float _hitPointStateRatio; // hp ratio from which the output state is applied

    private List<string> _deathAnimationNamesList;
    private Dictionary<AmmoType, string> _deathAnimationNamesDictionary;

    /// <summary>
    /// At or below the ratio the destruction model shows (and its particles play), above it the
    /// healthy one.
    /// </summary>
    public void MatchState(float currentHitPointRatio)
    {
        // The comparison is inclusive: exactly at the ratio, the destruction model shows.
        // Character passes 1 on enable and 0 at death.
        bool destroyed = currentHitPointRatio <= _hitPointStateRatio;
        if (_healthyState != null)
        {
            _healthyState.SetActive(!destroyed);
        }
        if (_destructionState != null)
        {
            _destructionState.SetActive(destroyed);
        }
        if (destroyed && _particlesToLaunch != null)
        {
            // Called again on every hit at or below the ratio, not only the first one.
            foreach (ParticleSystem particles in _particlesToLaunch)
            {
                particles.Play();
            }
        }
    }

    public string DeathAnimationName(AmmoType ammoType)
    {
        string name;
        // Without an entry for the ammo type, a random name from the whole list is used.
        return _deathAnimationNamesDictionary.TryGetValue(ammoType, out name) ? name : Character.PickName(_deathAnimationNamesList);
    }

    /// <summary>
    /// The death names follow the AmmoType order.
    /// </summary>
    public void Init()
    {
        _deathAnimationNamesList = Character.SplitNames(_deathAnimationNames);
        _deathAnimationNamesDictionary = Character.NamesByAmmoType(_deathAnimationNamesList);
    }
}

[System.Serializable]
public class EndGameProperties
{

    [SerializeField]
    private string _defeatAnimationName;

    private List<string> _defeatAnimationNamesList;

    [SerializeField]
    private string _victoryAnimationName;

    private List<string> _victoryAnimationNamesList;

    [SerializeField]
    private string _rescueTeamAnimationName;
    private List<string> _rescueAnimationNamesList;

    /// <summary>
    /// Each read picks at random, and gives null when the list is empty.
    /// </summary>
    public string VictoryAnimationName { get { return Character.PickName(_victoryAnimationNamesList); } }
    public string DefeatAnimationName { get { return Character.PickName(_defeatAnimationNamesList); } }
    public string RescueAnimationName { get { return Character.PickName(_rescueAnimationNamesList); } }

    public void Init()
    {
        _defeatAnimationNamesList = Character.SplitNames(_defeatAnimationName);
        _victoryAnimationNamesList = Character.SplitNames(_victoryAnimationName);
        _rescueAnimationNamesList = Character.SplitNames(_rescueTeamAnimationName);
    }
}
