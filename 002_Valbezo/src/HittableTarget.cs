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
	}

	public void Awake() {
	}

	public void OnStartExitScene() {
	}

	public void Activate() {
	}

	public override void SpecificDeath(DamageProperties info) {
	}

	private void Update() {
	}

	private void OnPause() {
	}

	private void OnResume() {
	}
}
