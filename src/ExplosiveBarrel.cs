/*
 * A hittable barrel that explodes and then burns when it dies. SpecificDeath plays the explosion
 * fx and runs one area detection with the explosion damage. When that fx ends, a napalm fx starts
 * with two timers on it: a loop timer that runs a new napalm-damage detection every tick, and a
 * timer that stops the fx after the napalm duration. When the napalm fx reports its end, the
 * barrel raises its death event, destroys itself and stops the tick loop.
 */
using UnityEngine;

public class ExplosiveBarrel : Hittable {

	
	[SerializeField]
	private DamageProperties _explosionDamage;
	[SerializeField]
	private float _explosionRadius;
	
	[SerializeField]
	private DamageProperties _napalmDamage;
	[SerializeField]
	private float _napalmRadius;
	[SerializeField]
	private float _napalmDuration;
	[SerializeField]
	private float _napalmTickInterval;
	
	[SerializeField]
	private GameObject _barrel;
	
	[SerializeField]
	private GameObject _explosionPrefab;
	[SerializeField]
	private float _explosionFxOffset;
	private SimpleFx _localExplosion;
	
	[SerializeField]
	private GameObject _napalmPrefab;
	[SerializeField]
	private float _napalmFxOffset;
	private SimpleFx _localNapalm;
	
	[SerializeField]
	private GameObject _areaDetectionPrefab;
	private TriggersAreaDetection _localDetector;
	
	private GameplayTimer _napalmDurationTimer;
	private GameplayLoopTimer _napalmTickloopTimer;


	// Use this for initialization
	private void Awake () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	public override void SpecificHit(DamageProperties damage) { }
	
	public override void SpecificDeath(DamageProperties damage)
	{
		// The barrel object stays alive through the explosion and the fire, so only its mesh is
		// hidden and its touch object is moved to the InGameNonInteractive layer.
		_barrel.SetActive(false);
		_touchable.gameObject.layer = LayerMask.NameToLayer("InGameNonInteractive");
		
		// Explosion
		_localExplosion = (GameObject.Instantiate(_explosionPrefab) as GameObject).GetComponent<SimpleFx>();
		_localExplosion.fXEndEvent += ExplosionFxHasEnded;
		_localExplosion.transform.position = transform.position + Vector3.up * _explosionFxOffset;
		_localExplosion.StartFx();
		
		// Detection
		_localDetector = (GameObject.Instantiate(_areaDetectionPrefab) as GameObject).GetComponent<TriggersAreaDetection>();
		_localDetector.transform.position = transform.position;
		// The radius goes on the detector's y and z scale while x stays 1; for example, radius 3
		// gives a scale of (1, 3, 3).
		_localDetector.transform.localScale = new Vector3(1.0f, _explosionRadius, _explosionRadius);
		_localDetector.StartDetection(_explosionDamage);
		// The done handler destroys this detector's object, so the explosion detection leaves
		// nothing behind.
		_localDetector.detectionDoneEvent += ExplosionDetectionDone;
	}
	
	private void ExplosionDetectionDone(TriggersAreaDetection sender)
	{
		GameObject.Destroy(sender.gameObject);
	}
	
	/// <summary>
	/// Runs once the explosion fx ends, so the fire starts only after the blast has played out.
	/// </summary>
	private void ExplosionFxHasEnded(GameObject localExplosionSender)
	{				
		// Napalm
		_localNapalm = (GameObject.Instantiate(_napalmPrefab) as GameObject).GetComponent<SimpleFx>();
		_localNapalm.fXEndEvent += NapalmFxHasEnded;
		_localNapalm.transform.position = transform.position + Vector3.up * _napalmFxOffset;
		_localNapalm.StartFx();
		
		_napalmDurationTimer = GameplayTimer.CreateComponentInGameObject(_localNapalm.gameObject);
		_napalmDurationTimer.Start(_napalmDuration);
		// The duration timer only stops the napalm fx; the barrel's end waits for that fx to
		// report its own end.
		_napalmDurationTimer.endLoopHandler += NapalmEnd;
		
		_napalmTickloopTimer = GameplayLoopTimer.CreateComponentInGameObject(_localNapalm.gameObject);
		_napalmTickloopTimer.Start(_napalmTickInterval, true);
		_napalmTickloopTimer.loopHandler += NapalmTick;
		
		// don't need to keep that one anymore
		GameObject.Destroy(localExplosionSender);
	}
	
	private void NapalmTick()
	{
		// Each tick instantiates a fresh detector. _localDetector only points at the newest one,
		// and each detector is destroyed by its own done handler.
		_localDetector = (GameObject.Instantiate(_areaDetectionPrefab) as GameObject).GetComponent<TriggersAreaDetection>();
		_localDetector.transform.position = transform.position;
		_localDetector.transform.localScale = new Vector3(1.0f, _napalmRadius, _napalmRadius);
		_localDetector.StartDetection(_napalmDamage);
		_localDetector.detectionDoneEvent += NapalmDetectionDone;
	}
	
	private void NapalmDetectionDone(TriggersAreaDetection sender)
	{
		GameObject.Destroy(sender.gameObject);
	}
	
	private void NapalmEnd()
	{
		_localNapalm.StopFx();
	}
	
	private void NapalmFxHasEnded(GameObject napalmFx)
	{
		// Death is reported only now, after the fire is out, not when SpecificDeath ran.
		TriggerDeathEvent();
		GameObject.Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so the timer is still there to stop.
		_napalmTickloopTimer.Stop();
	}
}
