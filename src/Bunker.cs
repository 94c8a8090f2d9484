/*
 * Holds the player's bunker: its hit points and shield, which of three models shows its damage,
 * where incoming shots land, and the events other code listens to. Awake registers it as the
 * scene's bunker, loads the shield carried between missions from ShieldManager, and subscribes to
 * crate rewards and to pause, resume and exit events. OnStartExitScene, reached from the exit
 * event or from OnDestroy, drops those subscriptions once. Damage goes through Hit to the shield
 * first and then to HitLife, and each change of hit points picks the visible model again through
 * MatchStateWithCurrentHp.
 */
using System;
using UnityEngine;
using Framework.Administration;

public class Bunker : MonoBehaviour
{
    #region data
    [SerializeField]
    private GameObject healthyBunker;

    [SerializeField]
    private GameObject damagedBunker;

    [SerializeField]
    private GameObject criticalBunker;

    /// <summary>
    /// Holds 1, 2 or 3 as set by MatchStateWithCurrentHp; Awake overwrites the initial value.
    /// </summary>
    int currentState = 1;

    /// <summary>
    /// Percentages of max hit points. The comparisons in MatchStateWithCurrentHp are strict, so a
    /// bunker exactly at a threshold falls to the next state.
    /// </summary>
    public int healthyThresholdPercentage;
    public int damagedThresholdPercentage;

    public Transform __temporaryStartPoint;

    /// <summary>
    /// Radii of the hit area at its base and its top, read by RandomHitPosition and by the
    /// selection gizmo.
    /// </summary>
    private float _radiusHitPosition = 0.0f;
    private float _topRadiusHitPosition = 0.0f;

    /// <summary>
    /// Height of the hit area above _baseHeightHitPosition, which is itself measured up from the
    /// bunker's position.
    /// </summary>
    [SerializeField]
    private float _heightHitPosition = 0.0f;

    [SerializeField]
    private float _baseHeightHitPosition = 0.0f;

    #region HittableProperties

    public HittableProperties hitPointProperties;

    public HittableProperties shieldPointProperties;

    [SerializeField]
    private AudioClip destructionClip1;
    [SerializeField]
    private AudioClip destructionClip2;

    /// <summary>
    /// Lets the unsubscribing in OnStartExitScene run only once, although both the exit event and
    /// OnDestroy call it.
    /// </summary>
    private bool _registeredOnExitScene = false;

    /// <summary>
    /// Fraction of a heal also given to the shield; for example, 0.5 turns a heal of 30 into 15
    /// shield points.
    /// </summary>
    [SerializeField]
    private float _healEfficiencyOnShield;

    #endregion

    #endregion
    public event System.Action<Bunker> HitPointHasChanged;

    public event System.Action<Bunker> onHittableDiedEvent;
    /// <summary>
    /// Static, so its listeners hear the death of every bunker and stay subscribed until they
    /// remove themselves.
    /// </summary>
    public static event System.Action<Bunker> onHittableDiedGlobalEvent;

    /// <summary>
    /// Static: raised when any bunker's hit points or shield change.
    /// </summary>
    public static event System.Action<Bunker> OnBunkerHitPointsChange;

    public bool IsAlive
    {
        get
        {
            // The shield does not count here: a bunker with shield left but no hit points is dead.
            return hitPointProperties.CurrentHitPoints > 0;
        }
    }

    /// <summary>
    /// The destructible objects the bunker can summon (bridges).
    /// </summary>
    public DestroyableObjects GetDestroyableObjectsAccessor()
    {
        // Passing true also finds inactive children, so the objects are returned even while
        // hidden.
        return GetComponentInChildren<DestroyableObjects>(true);
    }

    /// <summary>
    /// Tells the destination zones and spawn points that the bunker is set, so they rebuild their
    /// shoot zones: the path graph is built anew when the paths start.
    /// </summary>
    public static void BunkerInitiatedEvent()
    {
        ValbezoPath.ResetDijkstra();
    }

    /// <summary>
    /// A random point on the bunker for a projectile to hit: a height above the base, on a circle
    /// whose radius goes from the base radius to the top one.
    /// </summary>
    public Vector3 RandomHitPosition()
    {
        // One random value sets both the height and the radius, so the point lies on the surface
        // between the two circles drawn by OnDrawGizmosSelected. Example: a heightRatio of 0.5
        // with radii 2 and 1 gives a radius of 1.5, at half of _heightHitPosition above the base.
        float heightRatio = UnityEngine.Random.value;
        float radius = Mathf.Lerp(_radiusHitPosition, _topRadiusHitPosition, heightRatio);
        float angle = UnityEngine.Random.Range(0.0f, 2.0f * Mathf.PI);
        return transform.position + new Vector3(Mathf.Cos(angle) * radius, _baseHeightHitPosition + heightRatio * _heightHitPosition, Mathf.Sin(angle) * radius);
    }

    /// <summary>
    /// Static and shared by every bunker; each Awake overwrites it with the current scene's
    /// accessor.
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    #region Monobehaviour
    void OnDestroy()
    {
        OnStartExitScene();
    }

    private void Awake()
    {
        // The hit and shield properties are set up before the shield value is written, and the
        // final MatchStateWithCurrentHp needs hitPointProperties to be ready.
        _accessor = InGameScene.Instance.accessor;
        InGameScene.Instance.BunkerInstance = this;
        hitPointProperties.Init(this);
        shieldPointProperties.Init(this);
        shieldPointProperties.SetHitPoints(ShieldManager.ShieldHp); // the shield kept between missions
        Crate.RewardEvent += HealBunker;
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        InGameScene.PauseEvent += OnPause;
        InGameScene.ResumeEvent += OnResume;
        _registeredOnExitScene = true;
        MatchStateWithCurrentHp();
    }

    private void OnStartExitScene()
    {
        if (_registeredOnExitScene)
        {
            Crate.RewardEvent -= HealBunker;
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            InGameScene.PauseEvent -= OnPause;
            InGameScene.ResumeEvent -= OnResume;
            _registeredOnExitScene = false;
        }
    }

    #endregion
    /// <summary>
    /// The shield takes the damage first; what it cannot take goes to the hit points.
    /// </summary>
    public void Hit(DamageProperties damages)
    {
        // What Decrease returns is passed on to the hit points, and only when it is positive. If
        // it returns the excess over the shield, a shield of 10 hit for 25 sends 15 to HitLife.
        int remainder = shieldPointProperties.Decrease(damages.Amount);
        if (remainder > 0)
        {
            // Only damageAmount is set on this new object; the other fields of the incoming hit
            // are not carried over.
            DamageProperties lifeDamages = new DamageProperties();
            lifeDamages.damageAmount = remainder;
            HitLife(lifeDamages);
        }
    }

    public void HitLife(DamageProperties damages)
    {
        // Once the bunker is dead, further hits are ignored, so the death sound and the died
        // events fire only once for each death.
        if (!IsAlive)
        {
            return;
        }
        hitPointProperties.Decrease(damages.Amount);
        MatchStateWithCurrentHp();
        if (!IsAlive)
        {
            // Picks one of the two clips with equal chance.
            audio.PlayOneShot(UnityEngine.Random.value < 0.5f ? destructionClip1 : destructionClip2);
            RaiseOnHittableDiedEvent();
        }
    }

    #region HP management
    public void Heal(int amount)
    {
        hitPointProperties.Increase(amount);
        // The cast truncates, so small heals can give the shield nothing: an amount of 1 at 0.5
        // gives 0.
        shieldPointProperties.Increase((int)(amount * _healEfficiencyOnShield));
        MatchStateWithCurrentHp();
    }

    public void ResurectWithRatio(float maxHpRatio)
    {
        // Example: a ratio of 0.25 with 200 max hit points sets 50 hit points, with the fraction
        // truncated.
        Resurect((int)(maxHpRatio * hitPointProperties.MaxHitPoints));
    }

    public void Resurect(int amount)
    {
        // This sets the hit points rather than adding to them, and it leaves the shield as it is.
        hitPointProperties.SetHitPoints(amount);
        MatchStateWithCurrentHp();
    }
    #endregion

    #region HP state visualization
    /// <summary>
    /// Above the healthy threshold the healthy model shows (state 1), above the damaged one the
    /// damaged model (2), else the critical one (3).
    /// </summary>
    private void MatchStateWithCurrentHp()
    {
        // Integer division truncates: 149 out of 200 gives 74.
        int percentage = hitPointProperties.CurrentHitPoints * 100 / hitPointProperties.MaxHitPoints;
        // Example with thresholds of 70 and 30: 74% shows the healthy model, 70% the damaged one
        // and 30% the critical one.
        currentState = percentage > healthyThresholdPercentage ? 1 : (percentage > damagedThresholdPercentage ? 2 : 3);
        healthyBunker.SetActive(currentState == 1);
        damagedBunker.SetActive(currentState == 2);
        criticalBunker.SetActive(currentState == 3);
    }

    #endregion

    /// <summary>
    /// Runs for every crate reward; rewards of any other type are ignored here.
    /// </summary>
    private void HealBunker(Crate sender, CratePattern.ERewardType eRewardType, int amount)
    {
        if (eRewardType == CratePattern.ERewardType.E_HEALTH)
        {
            Heal(amount);
        }
    }

    private void RaiseOnHittableDiedEvent()
    {
        if (onHittableDiedEvent != null)
        {
            onHittableDiedEvent(this);
        }
        if (onHittableDiedGlobalEvent != null)
        {
            onHittableDiedGlobalEvent(this);
        }
    }

    public void RaiseHitPointHasChangedEvent() // to be called by HittableProperties when HP changes or ShieldHP changes
    {
        if (HitPointHasChanged != null)
        {
            HitPointHasChanged(this);
        }
        if (OnBunkerHitPointsChange != null)
        {
            OnBunkerHitPointsChange(this);
        }
    }

    #region editor tools
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Draws the two circles that bound RandomHitPosition: one at the base height and one at
        // the base height plus the hit area's height.
        DrawCircle(transform.position + Vector3.up * _baseHeightHitPosition, _radiusHitPosition);
        DrawCircle(transform.position + Vector3.up * (_baseHeightHitPosition + _heightHitPosition), _topRadiusHitPosition);
    }

    private void DrawCircle(Vector3 center, float radius)
    {
        // Each of the 32 segments spans 1/32 of a turn and joins two consecutive points of the
        // circle in the XZ plane.
        const int kSegments = 32;
        for (int i = 0; i < kSegments; i++)
        {
            float a0 = i * 2.0f * Mathf.PI / kSegments;
            float a1 = (i + 1) * 2.0f * Mathf.PI / kSegments;
            Gizmos.DrawLine(center + new Vector3(Mathf.Cos(a0), 0.0f, Mathf.Sin(a0)) * radius, center + new Vector3(Mathf.Cos(a1), 0.0f, Mathf.Sin(a1)) * radius);
        }
    }
    #endregion

    #region methods for animation
    public void PlayFireFX()
    {
        // Children are looked up on each call, so particle systems added or removed at runtime are
        // included.
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Play();
        }
    }
    #endregion

    public void OnPause()
    {
        // Pausing keeps the particles' progress, so the Play in OnResume carries on from where
        // they stopped.
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Pause();
        }
    }

    public void OnResume()
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Play();
        }
    }
}
