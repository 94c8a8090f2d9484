using CwaTrax;
using UnityEngine;

/// <summary>
/// Another Hittable, with its own hit and death handling and a feather particle effect.
/// </summary>
public class CocotteController : Hittable
{
    [SerializeField]
    private ParticleSystem _featherExplosion;

    [SerializeField]
    private GameObject _objectToHide;

    /// <summary>
    /// Stays false until the effect is started.
    /// </summary>
    private bool _isPlayingFx = false;

    private bool _registeredOnExitScene = false;

    private void OnDestroy()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    // --------------
    // game logic
    // --------------

    public override void SpecificHit(DamageProperties info)
    {
    }

    public override void SpecificDeath(DamageProperties info)
    {
    }

    private void OnStartExitScene()
    {
    }

    private void OnPause()
    {
    }

    private void OnResume()
    {
    }
}
