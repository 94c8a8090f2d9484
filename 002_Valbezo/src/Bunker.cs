using System;
using UnityEngine;
using Framework.Administration;

/// <summary>
/// Holds hit points and shield points in two HittableProperties and swaps between three models as
/// health drops.
/// </summary>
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
    /// 1 is the starting state index.
    /// </summary>
    int currentState = 1;

    /// <summary>
    /// Whole percentages of hit points used to pick the healthy, damaged or critical model.
    /// </summary>
    public int healthyThresholdPercentage;
    public int damagedThresholdPercentage;

    public Transform __temporaryStartPoint;

    /// <summary>
    /// Not serialized; start at 0.
    /// </summary>
    private float _radiusHitPosition = 0.0f;
    private float _topRadiusHitPosition = 0.0f;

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

    private bool _registeredOnExitScene = false;

    [SerializeField]
    private float _healEfficiencyOnShield;

    #endregion

    #endregion
    public event System.Action<Bunker> HitPointHasChanged;

    public event System.Action<Bunker> onHittableDiedEvent;
    /// <summary>
    /// Static: raised for any bunker, and its handlers stay referenced until removed.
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
            return hitPointProperties.CurrentHitPoints > 0;
        }
    }

    /// <summary>
    /// The destructible objects the bunker can summon (bridges).
    /// </summary>
    public DestroyableObjects GetDestroyableObjectsAccessor()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Tells the destination zones and spawn points that the bunker is set, so they rebuild their shoot zones.
    /// </summary>
    public static void BunkerInitiatedEvent()
    {
        throw new NotImplementedException();
    }

    private static InGameScene.InGameSceneAccessor _accessor = null;

    #region Monobehaviour
    void OnDestroy()
    {
    }

    private void Awake()
    {
    }

    private void OnStartExitScene()
    {
    }

    #endregion
    public void Hit(DamageProperties damages)
    {
    }

    public void HitLife(DamageProperties damages)
    {
    }

    #region HP management
    public void Heal(int amount)
    {
    }

    public void ResurectWithRatio(float maxHpRatio)
    {
    }

    public void Resurect(int amount)
    {
    }
    #endregion

    #region HP state visualization
    private void MatchStateWithCurrentHp()
    {
    }

    #endregion

    /// <summary>
    /// Signature matches a crate reward callback: sender, reward type and amount.
    /// </summary>
    private void HealBunker(Crate sender, CratePattern.ERewardType eRewardType, int amount)
    {
    }

    private void RaiseOnHittableDiedEvent()
    {
    }

    /// <summary>
    /// Public so that HittableProperties can raise it.
    /// </summary>
    public void RaiseHitPointHasChangedEvent() // to be called by HittableProperties when HP changes or ShieldHP changes
    {
    }

    #region editor tools
    /// <summary>
    /// Editor-only; Unity calls this only when the bunker is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
    }

    private void DrawCircle(Vector3 center, float radius)
    {
    }
    #endregion

    #region methods for animation
    /// <summary>
    /// Called by name from animation events, so renaming it breaks the clips that call it.
    /// </summary>
    public void PlayFireFX()
    {
    }
    #endregion

    public void OnPause()
    {
    }

    public void OnResume()
    {
    }
}
