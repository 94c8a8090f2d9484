/*
 * Shooting target that stays hidden until Activate shows it, plays its animation at a per-target
 * speed and refills its hit points; death plays the effect, hides it and raises the death event.
 * Pause and resume scale the animation through scene events, which it drops once, on scene exit or
 * on destroy.
 */
using UnityEngine;

/// <summary>
/// Target with an animated object, a shadow object and a death effect, all set in the Inspector.
/// </summary>
public class HittableTarget : Hittable
{
	[SerializeField]
	private GameObject _objectWithAnimation;
	[SerializeField]
	private GameObject _shadowObject;
	[SerializeField]
	private SimpleFx _deathFx;

	private float _randomAnimationSpeed;
	private bool _animating;
	private bool _registeredOnExitScene;

	private void OnDestroy() {
		OnStartExitScene();
	}

	// Hidden until activated; each target sways at its own pace.
	public void Awake() {
		// Between 0.8 and 1.2, so targets activated together drift out of step.
		_randomAnimationSpeed = Random.Range(0.8f, 1.2f);
		_objectWithAnimation.SetActive(false);
		_shadowObject.SetActive(false);
		InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
		InGameScene.PauseEvent += OnPause;
		InGameScene.ResumeEvent += OnResume;
		_registeredOnExitScene = true;
	}

	public void OnStartExitScene() {
		if (_registeredOnExitScene) {
			InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
			InGameScene.PauseEvent -= OnPause;
			InGameScene.ResumeEvent -= OnResume;
			// Cleared so that an OnDestroy after the scene exit skips the second unsubscribe.
			_registeredOnExitScene = false;
		}
	}

	public void Activate() {
		_objectWithAnimation.SetActive(true);
		_shadowObject.SetActive(true);
		_objectWithAnimation.animation.Play();
		Revive(HP.MaxHitPoints);
		// Set before OnResume, because SetAnimationSpeed only touches the clips while _animating
		// is true.
		_animating = true;
		OnResume();
	}

	public override void SpecificDeath(DamageProperties info) {
		_deathFx.StartFx();
		_objectWithAnimation.SetActive(false);
		_shadowObject.SetActive(false);
		_touchable.enabled = false;
		_animating = false;
		TriggerDeathEvent();
	}

	private void Update() {
	}

	private void OnPause() {
		SetAnimationSpeed(0f);
	}

	private void OnResume() {
		SetAnimationSpeed(_randomAnimationSpeed);
	}

	private void SetAnimationSpeed(float speed) {
		if (_animating) {
			foreach (AnimationState state in _objectWithAnimation.animation) {
				state.speed = speed;
			}
		}
	}
}
