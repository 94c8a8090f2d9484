/*
 * Enemy unit built on Hittable. It owns property blocks for speed, walking, shooting, loot, hits
 * and the end of the game, and a ControllerManager that runs one behaviour component at a time.
 * Awake builds the controller table and sets up the property blocks. OnEnable resets a pooled
 * character to full health with no reserved spot and subscribes it to the mission end. Hits and
 * death arrive through SpecificHit and SpecificDeath, which play effects and animations, roll for
 * loot and switch to the dying controller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Character : Hittable
{
    public delegate void CharacterEventCallback(GameObject character, ECharacterEventType eEventType);
    public delegate void CharacterStateEventCallback(GameObject character, ECharacterState eState);

#pragma warning disable 67
    // event with no handler warning remove

    /// <summary>
    /// Occurs when something happen to this character. See its ECharacterEventType attribute
    /// </summary>
    public event CharacterEventCallback SomethingHappenToThisCharacter;

    /// <summary>
    /// Static, so its listeners hear events from every character until they remove themselves.
    /// </summary>
    public static event CharacterEventCallback SomethingHappenToAnyCharacter;

    public event CharacterStateEventCallback CharacterStateChanged;

#pragma warning restore 67

    /// <summary>
    /// The per-character event fires before the global one.
    /// </summary>
    public void FireCharacterEvent(ECharacterEventType eEventType)
    {
        if (SomethingHappenToThisCharacter != null)
        {
            SomethingHappenToThisCharacter(gameObject, eEventType);
        }
        if (SomethingHappenToAnyCharacter != null)
        {
            SomethingHappenToAnyCharacter(gameObject, eEventType);
        }
    }
    private ECharacterState characterState;
    public ECharacterState CharacterState
    {
        get
        {
            return characterState;
        }
        set
        {
            characterState = value;
            // Raised on every assignment, even when the value does not change.
            if (CharacterStateChanged != null)
            {
                CharacterStateChanged(gameObject, value);
            }
        }
    }

    public enum ECharacterEventType
    {
        E_CHARACTER_EVENT_DIED,
        E_CHARACTER_EVENT_REALLY_DIED
    }

    public enum ECharacterState
    {
        E_CHARACTER_STATE_SHOOTING,
        E_CHARACTER_STATE_WALKING,
        E_CHARACTER_STATE_DYING,
        E_CHARACTER_STATE_IDLE
    }

    public enum ECharacterClass
    {
        E_CHARACTER_CLASS_TROOPER,
        E_CHARACTER_CLASS_VEHICLE
    }

    /// <summary>
    /// Built once, in the first Awake, and shared by all characters: both tank types map to vehicle
    /// and every other type to trooper.
    /// </summary>
    static Dictionary<ECharacterType, ECharacterClass> characterClassByType = null;
    public ECharacterType characterType;

    public enum ECharacterType
    {
        E_CHAR_TYPE_TROOPER,
        E_CHAR_TYPE_TANK,
        E_CHAR_TYPE_RED_TROOPER,
        E_CHAR_TYPE_RED_TANK,
        E_CHAR_TYPE_GUNNER,
        E_CHAR_TYPE_CLIMBER,
        UNKNOW_CHARACTER
    }

    public enum EStunType
    {
        NONE
    }

    public enum EACharacterQuestType
    {
        EAEQT_SOLDIER_NAME
    }

    /// <summary>
    /// Per-mission overrides a pooled character takes (set by WaveManager.OverridableCharacterAttributes).
    /// </summary>
    public class CharacterOverridedAttributes : MonoBehaviour
    {
        public bool useLootOverride = false;
        public LootProperties lootPropertiesOverride;

        public bool useSpeedOverride = false;
        public SpeedProperties speedPropertiesOverride;

        public bool useStartHpOverride = false;
        public int startHpOverride;

        public bool useShootCooldownOverride = false;
        public float shootCooldownOverride;
    }

    /// <summary>
    /// Not serialized; Awake builds it from the components on the object.
    /// </summary>
    [System.NonSerialized]
    public ControllerManager controller; // polymorphism

    public SpeedProperties speedProperties;

    public WalkProperties walkProperties;

    public ShootProperties shootProperties;

    [SerializeField]
    private LootProperties lootProperties;

    /// <summary>
    /// Null means no override. It is set through the LootProperties setter and cleared on each
    /// OnEnable.
    /// </summary>
    private LootProperties _overridenLootProperties;

    public HitProperties hitProperties;

    public EndGameProperties endGameProperties;

    private GameObject _child;

    [SerializeField]
    private string childAnimationName;
    [SerializeField]
    private GameObject _bonesRoot;

    [SerializeField]
    private GameObject _meshRoot;

    private Animation _animation;

    /// <summary>
    /// The loot dropped at death: the override when one is set, else the character's own.
    /// </summary>
    public LootProperties LootProperties
    {
        get
        {
            return _overridenLootProperties != null ? _overridenLootProperties : lootProperties;
        }
        set
        {
            _overridenLootProperties = value;
        }
    }

    public void ResetLootProperties()
    {
        _overridenLootProperties = null;
    }

    public ECharacterClass CharacterClass
    {
        get
        {
            // Works only once a Character has run Awake, because the table is filled there.
            return characterClassByType[characterType];
        }
    }

    public GameObject BonesRoot
    {
        get
        {
            return _bonesRoot;
        }
    }

    public Animation CharacterAnimation
    {
        get
        {
            return _animation;
        }
    }

    /// <summary>
    /// Cross-fades to the clip of that name, when the character's animation has it.
    /// </summary>
    public void PlayAnimation(string animationName)
    {
        // Null names and missing clips are skipped, so the name helpers may return null when a
        // list is empty.
        if (_animation != null && animationName != null && _animation[animationName] != null)
        {
            _animation.CrossFade(animationName);
        }
    }

    /// <summary>
    /// Speed 0 freezes every state in place. Resuming sets every state to 1, so a state that had
    /// another speed comes back at 1.
    /// </summary>
    public void SetAnimationPaused(bool paused)
    {
        if (_animation != null)
        {
            foreach (AnimationState state in _animation)
            {
                state.speed = paused ? 0.0f : 1.0f;
            }
        }
    }

    /// <summary>
    /// A comma-separated list of animation names as a list.
    /// </summary>
    public static List<string> SplitNames(string names)
    {
        // Null becomes an empty list, names are trimmed and empty entries dropped. Example: "
        // walk1, ,walk2" gives walk1 and walk2.
        return (names ?? "").Split(',').Select(n => n.Trim()).Where(n => n.Length > 0).ToList();
    }

    /// <summary>
    /// The names in AmmoType order, keyed by ammo type.
    /// </summary>
    public static Dictionary<AmmoType, string> NamesByAmmoType(List<string> names)
    {
        // Position i maps to the AmmoType whose underlying value is i. With fewer names than ammo
        // types, the remaining types get no entry.
        Dictionary<AmmoType, string> byAmmoType = new Dictionary<AmmoType, string>();
        for (int i = 0; i < names.Count; i++)
        {
            byAmmoType[(AmmoType)i] = names[i];
        }
        return byAmmoType;
    }

    public static string PickName(List<string> names)
    {
        // The integer Random.Range excludes its upper bound, so every index can be picked; an
        // empty list gives null.
        return names.Count > 0 ? names[Random.Range(0, names.Count)] : null;
    }

    private void Awake()
    {
        // HP is read from a HittableProperties component on the same object.
        HP = GetComponent<HittableProperties>();
        _animation = GetComponentInChildren<Animation>();
        // Collects the AbstractCharacterController components on this object as they are at this
        // point, before the property blocks are set up.
        controller = new ControllerManager(gameObject);
        walkProperties.Init(this);
        shootProperties.Init(this);
        hitProperties.Init();
        endGameProperties.Init();

        if (characterClassByType == null)
        {
            characterClassByType = new Dictionary<ECharacterType, ECharacterClass>();
            foreach (ECharacterType eType in System.Enum.GetValues(typeof(ECharacterType)))
            {
                bool vehicle = eType == ECharacterType.E_CHAR_TYPE_TANK || eType == ECharacterType.E_CHAR_TYPE_RED_TANK;
                characterClassByType[eType] = vehicle ? ECharacterClass.E_CHARACTER_CLASS_VEHICLE : ECharacterClass.E_CHARACTER_CLASS_TROOPER;
            }
        }
    }

    /// <summary>
    /// Taken (back) into play: alive with full hit points, no spot, no controller running until
    /// its spawn point sends it on a path.
    /// </summary>
    private void OnEnable()
    {
        // A pooled character comes back with full hit points and the healthy model.
        Revive(HP.MaxHitPoints);
        ResetLootProperties();
        hitProperties.MatchState(1.0f);
        shootProperties.shootSpot = -1;
        shootProperties.shootZoneDestination = null;
        shootProperties.noStopShootSpot = -1;
        shootProperties.noStopShootZone = null;
        CharacterState = ECharacterState.E_CHARACTER_STATE_IDLE;
        // Subscribing here and unsubscribing in OnDisable keeps inactive pooled characters from
        // reacting to the mission end.
        WaveManager.MissionHasFinishedEvent += PartyOnPlayersDefeat;
        // Disables every controller, so the character stays idle until something activates one,
        // for example by setting CharacterControllerWalking.Spline.
        controller.Start();
    }

    private void OnDisable()
    {
        WaveManager.MissionHasFinishedEvent -= PartyOnPlayersDefeat;
    }

    private void PartyOnPlayersDefeat(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
        // Dead characters ignore the mission end.
        if (IsDead)
        {
            return;
        }
        // bVictory is the player's result, so the character's victory is its opposite.
        controller.Get<CharacterControllerEndGame>().victory = !bVictory;
        controller.Activate(typeof(CharacterControllerEndGame));
    }

    public override void SpecificHit(DamageProperties info)
    {
        HitFX(info, false);
        PlayAnimation(walkProperties.HitAnimationName(info.ammoType));
        // HP.Ratio decides whether the healthy or the destroyed model shows.
        hitProperties.MatchState(HP.Ratio);
        HandleCover(info);
    }

    /// <summary>
    /// DIED first (the wave and the zone let go of it), then the loot roll, then the dying
    /// controller, which ends with REALLY_DIED.
    /// </summary>
    public override void SpecificDeath(DamageProperties info)
    {
        HitFX(info, true);
        hitProperties.MatchState(0.0f);
        FireCharacterEvent(ECharacterEventType.E_CHARACTER_EVENT_DIED);
        TriggerDeathEvent();

        LootProperties loot = LootProperties;
        // Example: a chance of 25 drops a crate when Random.value is below 0.25.
        if (loot != null && loot.cratePattern != null && Random.value * 100.0f < loot.lootChancePercentage)
        {
            // The crate is spawned by its pattern's name and moved to where the character died.
            GameObject crate = InGameScene.Instance.CrateManagerInstance.Spawn(loot.cratePattern.name, EKind.E_KIND_ENEMY);
            crate.transform.position = transform.position;
        }

        // The name is set before activation so the dying controller has it when it is enabled.
        controller.Get<CharacterControllerSimpleDeath>().animationName = hitProperties.DeathAnimationName(info.ammoType);
        controller.Activate(typeof(CharacterControllerSimpleDeath));
    }

    private void HitFX(DamageProperties info, bool fatal)
    {
        GameObject prefab = fatal ? hitProperties.fatalHitPrefab : hitProperties.hitPrefab;
        if (prefab != null)
        {
            Instantiate(prefab, transform.position, transform.rotation);
        }
    }

    private void HandleCover(DamageProperties info)
    {
        ShootZone zone = shootProperties.shootZoneDestination as ShootZone;
        // Only a character that is shooting from a cover zone triggers the cover feedback.
        if (zone != null && zone.IsCover && CharacterState == ECharacterState.E_CHARACTER_STATE_SHOOTING)
        {
            zone.LaunchCoverFeedback();
        }
    }

    /// <summary>
    /// Enemies are the only characters; none is played by the player.
    /// </summary>
    public static bool IsCharacterAPlayer(Character character)
    {
        return false;
    }
}
