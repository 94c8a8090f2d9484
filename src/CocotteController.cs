/*
 * A chicken target built on Hittable. It subscribes to the scene's exit, pause and resume events
 * in Start, and removes them once, on scene exit or destruction. A hit has no extra effect here.
 * On death the model is hidden, touch input is turned off and a feather burst plays. Update waits
 * for the burst to stop, then triggers the death event and deactivates the object. Pausing
 * disables Update and pauses the burst, so the wait cannot finish during a pause.
 */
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
        OnStartExitScene();
    }

    void Start()
    {
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        InGameScene.PauseEvent += OnPause;
        InGameScene.ResumeEvent += OnResume;
        _registeredOnExitScene = true;
    }

    // Once the feathers have settled the chicken is gone.
    void Update()
    {
        if (_isPlayingFx && !_featherExplosion.isPlaying)
        {
            // Cleared first so the death event is triggered only once.
            _isPlayingFx = false;
            TriggerDeathEvent();
            gameObject.SetActive(false);
        }
    }

    // --------------
    // game logic
    // --------------

    public override void SpecificHit(DamageProperties info)
    {
    }

    public override void SpecificDeath(DamageProperties info)
    {
        _objectToHide.SetActive(false);
        // Turning off _touchable stops the chicken from being touched again while the feathers
        // play.
        _touchable.enabled = false;
        _featherExplosion.Play();
        _isPlayingFx = true;
    }

    private void OnStartExitScene()
    {
        if (_registeredOnExitScene)
        {
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            InGameScene.PauseEvent -= OnPause;
            InGameScene.ResumeEvent -= OnResume;
            _registeredOnExitScene = false;
        }
    }

    private void OnPause()
    {
        enabled = false;
        // The burst is paused only if it was started, and the Play on resume continues it from
        // where it stopped.
        if (_isPlayingFx)
        {
            _featherExplosion.Pause();
        }
    }

    private void OnResume()
    {
        enabled = true;
        if (_isPlayingFx)
        {
            _featherExplosion.Play();
        }
    }
}
