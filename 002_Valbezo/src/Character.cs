using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Events fire both per character and through a static event for all characters.
/// </summary>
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
    /// Static: a handler stays referenced after its object goes away unless it unsubscribes.
    /// </summary>
    public static event CharacterEventCallback SomethingHappenToAnyCharacter;

    public event CharacterStateEventCallback CharacterStateChanged;

#pragma warning restore 67

    public void FireCharacterEvent(ECharacterEventType eEventType)
    {
    }
    private ECharacterState characterState;
    public ECharacterState CharacterState
    {
        set
        {
        }
    }

    /// <summary>
    /// Each event type is a separate value; subscribers must not treat DIED as REALLY_DIED.
    /// </summary>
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

    /// <summary>
    /// Enums below are saved in scenes and prefabs as integers; inserting or reordering values
    /// changes what saved characters mean.
    /// </summary>
    public enum ECharacterClass
    {
        E_CHARACTER_CLASS_TROOPER,
        E_CHARACTER_CLASS_VEHICLE
    }

    /// <summary>
    /// Maps each ECharacterType to its ECharacterClass. Static and shared by all characters; it
    /// stays null until filled.
    /// </summary>
    static Dictionary<ECharacterType, ECharacterClass> characterTypeByClass = null;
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
    /// Kept out of serialization; built at runtime for each character.
    /// </summary>
    [System.NonSerialized]
    public ControllerManager controller; // polymorphism

    public SpeedProperties speedProperties;

    public WalkProperties walkProperties;

    public ShootProperties shootProperties;

    [SerializeField]
    private LootProperties lootProperties;

    /// <summary>
    /// Not serialized; lives only at runtime beside the serialized lootProperties, and
    /// ResetLootProperties exists to drop it.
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

    public LootProperties LootProperties
    {
        set
        {
        }
    }

    public void ResetLootProperties()
    {
    }

    private void Awake()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Signature matches the mission-finished callback, and receives both victory and defeat.
    /// </summary>
    private void PartyOnPlayersDefeat(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
    }

    public override void SpecificHit(DamageProperties info)
    {
    }

    public override void SpecificDeath(DamageProperties info)
    {
    }

    private void HitFX(DamageProperties info, bool fatal)
    {
    }

    private void HandleCover(DamageProperties info)
    {
    }

    public static bool IsCharacterAPlayer(Character character)
    {
        throw new System.NotImplementedException();
    }
}
