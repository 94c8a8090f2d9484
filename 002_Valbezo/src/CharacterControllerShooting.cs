using UnityEngine;

public class CharacterControllerShooting : AbstractCharacterController
{
    /// <summary>
    /// Both accumulators count elapsed time.
    /// </summary>
    private float _fTimeAccu;

    private float _fProjectileTimeAccu;

    private bool _willLaunchProjectile;

    private bool _hasShotOnce;

    public void InitForTuto(ShootZone sz)
    {
    }

    void ProcessStandingAndShootingAnimation()
    {
    }

    void OnEnable()
    {
    }

    void Update()
    {
    }

    void OpenFireOrLeaveNoStopShootZone()
    {
    }

    private void LaunchProjectile()
    {
    }

    private void ProjectileHasHit(GameObject go)
    {
    }

    public override void SpecificOnPause()
    {
    }

    public override void SpecificOnResume()
    {
    }
}
