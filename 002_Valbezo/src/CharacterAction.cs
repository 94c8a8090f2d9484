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
    /// Static, so one ratio applies to every character at once, not per instance.
    /// </summary>
    private static float _speedRatioFromSuperPowerAnimation = 1.0f;

    public static float SpeedRatioFromSuperPowerAnimation
    {
        set
        {
        }
    }

    private bool _frozen = false;
    public bool Frozen
    {
        set
        {
        }
    }
}

/// <summary>
/// Unity serializes only the name strings. The private lists and dictionaries are not serialized
/// and must be rebuilt at runtime from those strings.
/// </summary>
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

    /// <summary>
    /// Public, so Unity still serializes it even though it is hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public float _timePerMeterFrame;

    [SerializeField]
    private string _enterTeleportAnimationName;
    [SerializeField]
    private string _leaveTeleportAnimationName;

    private string _currentWalkAnimationName;

    public void Init(Character character)
    {
    }

    private void InitHitAnimation()
    {
    }

    public string CurrentAnimationName
    {
        set
        {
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
    /// These public fields stay serialized although hidden, so a prefab's saved value replaces the
    /// -1 starting value.
    /// </summary>
    [HideInInspector]
    public int shootSpot = -1;
    [HideInInspector]
    public int noStopShootSpot = -1;
    [HideInInspector]
    public NoStopShootZone noStopShootZone = null;
    public DestinationZone shootZoneDestination = null;
    private string _currentStandAnimationName;

    public float ShootCooldown
    {
        set
        {
        }
    }

    private void InitHitAnimation()
    {
    }

    public string CurrentAnimationName
    {
        set
        {
        }
    }

    public void HasFinishStandCycle()
    {
    }

    public void Init(Character character)
    {
    }
}

[System.Serializable]
public class LootProperties
{
    public CratePattern cratePattern;
    public float lootChancePercentage;

    /// <summary>
    /// Declaring this constructor removes the implicit default one; the parameterless constructor
    /// below keeps `new LootProperties()` available.
    /// </summary>
    public LootProperties(CratePattern cratePattern, float lootChancePercentage)
    {
        this.cratePattern = cratePattern;
        this.lootChancePercentage = lootChancePercentage;
    }

    public LootProperties()
    {
    }
}

/// <summary>
/// MatchState receives the current hit-point ratio and is compared against _hitPointStateRatio.
/// </summary>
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

    public void MatchState(float currentHitPointRatio)
    {
    }

    public void Init()
    {
    }
}

/// <summary>
/// Each serialized name string has a matching list that is not serialized and is filled at runtime.
/// </summary>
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

    public void Init()
    {
    }
}
