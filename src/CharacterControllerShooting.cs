/*
 * Shooting state. When enabled, the character turns toward the bunker, resets its timers and
 * starts a stand animation. Each unpaused Update restarts a random stand animation once the
 * current one has finished. Every ShootCooldown seconds it plays a fire animation, and
 * TimeOffsetSinceAnimationStart seconds later it spawns a projectile. A SimpleMover carries that
 * projectile to a random point on the bunker; on arrival the bunker takes the damage, shield
 * first, and the projectile is destroyed. A character in a no-stop zone leaves it after its first
 * shot.
 */
using UnityEngine;

public class CharacterControllerShooting : AbstractCharacterController
{
    /// <summary>
    /// Both accumulators count elapsed time.
    /// </summary>
    private float _fTimeAccu;

    /// <summary>
    /// Measures the time from the fire animation's start to the projectile launch.
    /// </summary>
    private float _fProjectileTimeAccu;

    /// <summary>
    /// Set when a fire animation starts and cleared at launch. A new cooldown firing before the
    /// launch resets the offset timer, so only one launch is pending at a time.
    /// </summary>
    private bool _willLaunchProjectile;

    private bool _hasShotOnce;

    /// <summary>
    /// Puts the character on a spot of the zone and starts shooting from there.
    /// </summary>
    public void InitForTuto(ShootZone zone)
    {
        zone.ReserveASpot(gameObject);
        transform.position = zone.SpotPosition(_character.shootProperties.shootSpot);
        _character.controller.Activate(typeof(CharacterControllerShooting));
    }

    /// <summary>
    /// When the stand or fire animation is over, the next stand animation starts.
    /// </summary>
    void ProcessStandingAndShootingAnimation()
    {
        Animation anim = _character.CharacterAnimation;
        if (anim != null && !anim.isPlaying)
        {
            _character.shootProperties.HasFinishStandCycle();
        }
    }

    void OnEnable()
    {
        _character.CharacterState = Character.ECharacterState.E_CHARACTER_STATE_SHOOTING;
        Vector3 bunkerPosition = InGameScene.Instance.BunkerInstance.transform.position;
        // The bunker's height is replaced by the character's own, so the character only turns
        // around the vertical axis.
        transform.LookAt(new Vector3(bunkerPosition.x, transform.position.y, bunkerPosition.z));
        _fTimeAccu = 0.0f;
        _fProjectileTimeAccu = 0.0f;
        _willLaunchProjectile = false;
        _hasShotOnce = false;
        _character.shootProperties.HasFinishStandCycle();
    }

    /// <summary>
    /// Every cooldown the fire animation starts, and the projectile leaves the time offset later.
    /// </summary>
    void Update()
    {
        if (InGameScene.Paused)
        {
            return;
        }
        ProcessStandingAndShootingAnimation();

        _fTimeAccu += Time.deltaTime;
        if (_fTimeAccu >= _character.shootProperties.ShootCooldown)
        {
            // Subtracting keeps the overshoot, so shots stay on the cooldown rhythm. With a
            // cooldown of 2 and an accumulator of 2.03, the next cycle starts from 0.03.
            _fTimeAccu -= _character.shootProperties.ShootCooldown;
            _character.PlayAnimation(_character.shootProperties.FireAnimationName);
            _willLaunchProjectile = true;
            _fProjectileTimeAccu = 0.0f;
        }

        if (_willLaunchProjectile)
        {
            _fProjectileTimeAccu += Time.deltaTime;
            if (_fProjectileTimeAccu >= _character.shootProperties.TimeOffsetSinceAnimationStart)
            {
                _willLaunchProjectile = false;
                LaunchProjectile();
                _hasShotOnce = true;
                // Only a character reserved in a no-stop zone leaves after firing; others keep
                // shooting from their spot.
                if (_character.shootProperties.noStopShootZone != null)
                {
                    OpenFireOrLeaveNoStopShootZone();
                }
            }
        }
    }

    /// <summary>
    /// In a no-stop zone the character fires once, then walks on.
    /// </summary>
    void OpenFireOrLeaveNoStopShootZone()
    {
        if (_hasShotOnce)
        {
            _character.shootProperties.noStopShootZone.CharacterLeaveTheShootZone(gameObject);
        }
    }

    private void LaunchProjectile()
    {
        ShootProperties shoot = _character.shootProperties;
        if (shoot.FireFxPrefab != null)
        {
            Instantiate(shoot.FireFxPrefab, transform.position, transform.rotation);
        }
        GameObject projectile = (GameObject)Instantiate(shoot.ProjectilePrefab, transform.position, transform.rotation);
        // The hit point is picked once at launch, so the projectile flies to a fixed point on the
        // bunker.
        projectile.AddComponent<SimpleMover>().MoveTo(InGameScene.Instance.BunkerInstance.RandomHitPosition(), shoot.ProjectileSpeed, ProjectileHasHit);
    }

    private void ProjectileHasHit(GameObject projectile)
    {
        // The damage goes through Bunker.Hit, so the shield absorbs it before the hit points do.
        InGameScene.Instance.BunkerInstance.Hit(_character.shootProperties.Damage);
        if (_character.shootProperties.HitBunkerFxPrefab != null)
        {
            Instantiate(_character.shootProperties.HitBunkerFxPrefab, projectile.transform.position, Quaternion.identity);
        }
        Destroy(projectile);
    }

    public override void SpecificOnPause()
    {
        _character.SetAnimationPaused(true);
    }

    public override void SpecificOnResume()
    {
        _character.SetAnimationPaused(false);
    }
}
