/*
 * The napalm weapon: a trail-drop weapon whose explosions leave burning ground and, with the
 * sticky fire upgrade, set characters alight. When an explosion ends, a pooled detection and a
 * pooled fire fx are placed there and linked. The detection ticks napalm damage, and each batch of
 * hittables it collects is checked for non-player characters. When the fire's duration ends, its
 * detection is destroyed, and its final end removes the fire from the active list. Each sticky
 * fire is a StickyFireEffect that follows its character's hit point and damages it every tick
 * until its time runs out or the character dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponNapalm : WeaponTrailDrop
{
	// serialized data =========================================================
	
	[SerializeField]
	private int				_upgradedMagazineCapacity;
	[SerializeField]
	private DamageProperties	_napalmDamage;
	[SerializeField]
	private float			_napalmRadius;
	[SerializeField]
	private float			_napalmDuration;
	[SerializeField]
	private float			_upgradedNapalmDuration;
	[SerializeField]
	private float			_napalmTickInterval;
	[SerializeField]
	private DamageProperties	_stickyFireDamage;
	[SerializeField]
	private float			_stickyFireDuration;
	[SerializeField]
	private float			_stickyFireTickInterval;
	
	private bool			_stickyFire;

	[SerializeField]
	private float			_upgradedBulletRandomLateralSpacing;

	[SerializeField]
	private Pool			_napalmPool;
	[SerializeField]
	private Pool			_napalmDetectionPool;
	[SerializeField]
	private Pool			_napalmExplosionSoundPool;
	[SerializeField]
	private Pool			_stickyFirePool;
	
	// private data ============================================================
	
	private List<FireEffect>	_activeFires;
	/// <summary>
	/// Holds one sticky fire per character. Entries leave only through the character's death
	/// handler, so a character that has burnt once is not set alight again while it lives.
	/// </summary>
	private Dictionary<Character, StickyFireEffect>	_activeStickyFireEffectByCharacter;
	
	/// <summary>
	/// One character's sticky fire: the fx, the target, and two timers created on the fx object,
	/// one looping damage tick and one total duration.
	/// </summary>
	class StickyFireEffect
	{
		private GameplayLoopTimer	_dotTimer;
		private GameplayTimer		_totalTimer;
		
		public SimpleFx		fireFx;
		public Hittable		target;
		
		public delegate void FireEffectHandler(StickyFireEffect sender);
		
		private FireEffectHandler	_tick;

		private bool				_finished;
		
		private Transform			_oldParent;
		
		public StickyFireEffect(SimpleFx fx, Pool fxPool, Hittable target, Transform parent, float fireEffectDuration, float tickInterval, 
			FireEffectHandler tick)
		{
			// A dead target gets no fire: the fx goes straight back to its pool and the effect
			// keeps no state.
			if (target.IsDead)
			{
				fxPool.ObjectBackToPool(fx.gameObject);
				return;
			}
			
			// The character's own transform, used as the fx parent whenever the hit point object
			// is inactive.
			_oldParent = parent;
			
			_finished = false;
			_tick = tick;
			
			fireFx = fx;
			this.target = target;
			
			if (target == null)
			{
				Debug.LogWarning("Trying to create a sticky fire effect with no target");
			}
			
			target.hitPointHasChanged += targetHitPointHasChanged;
			
			// Called once now, so the fx is parented before any hit-point change.
			targetHitPointHasChanged(target);
			
			// At the fx's end the effect lets go of it; the weapon's StickyFireFxHasEnded sends it back
			// to the pool.
			fx.fXEndEvent += FireFxHasEnded;

			_dotTimer = GameplayLoopTimer.CreateComponentInGameObject(fx.gameObject);
			_dotTimer.Start(tickInterval, true);
			_dotTimer.loopHandler += DotTimerHasLooped;
			
			_totalTimer = GameplayTimer.CreateComponentInGameObject(fx.gameObject);
			_totalTimer.Start(fireEffectDuration);
			_totalTimer.endLoopHandler += TotalTimerHasEnded;
		}
		
		private void targetHitPointHasChanged(Hittable hittable)
		{
			// The fx follows the hit point while it is active in the hierarchy. Otherwise it falls
			// back to the stored parent, or stays where it is when there is none.
			if (!target.hitPointGameObject.activeInHierarchy)
			{
				if (_oldParent != null)
				{
					fireFx.transform.parent = _oldParent;
				}
			}
			else
			{
				fireFx.transform.parent = target.hitPointGameObject.transform;
			}
		}
		
		public void Reset()
		{
			_dotTimer.Start(_dotTimer.endLoopThreshold, true);
			_totalTimer.Start(_totalTimer.endThreshold);
		}
		
		/// <summary>
		/// The fx goes back to the pool for another target: the effect lets go of its target, its
		/// timers and the fx (fireFx is then null).
		/// </summary>
		private void FireFxHasEnded(GameObject fx)
		{
			target.hitPointHasChanged -= targetHitPointHasChanged;
			_dotTimer.Stop();
			_totalTimer.Cancel();
			fireFx.fXEndEvent -= FireFxHasEnded;
			fireFx = null;
		}
		
		private void TotalTimerHasEnded()
		{
			// From here on, DotTimerHasLooped ignores any loop the timer still raises.
			_finished = true;
			fireFx.StopFx();
			_dotTimer.Stop();
		}
		
		private void DotTimerHasLooped()
		{
			if (_finished)
				return;
			
			if (_tick != null)
			{
				_tick(this);
			}
		}
	}
	// initialization ==========================================================

	private void InitNapalmDetectionPool(GameObject go)
	{
		TriggersAreaDetection localDetection = go.GetComponent<TriggersAreaDetection>();
		localDetection.rejectedHittables = rejectedHittables;
		localDetection.shouldMovePower = false;
	}

	// overrides ExtraStart ====================================================

	protected override void ExtraStart()
	{
		_activeFires = new List<FireEffect>();
		_activeStickyFireEffectByCharacter = new Dictionary<Character, StickyFireEffect>();
		_napalmDetectionPool.onInstanceCreated += InitNapalmDetectionPool;
	}
	
	// overrides ExtraUpdate ===================================================

	protected override void ExtraUpdate()
	{
	}

	// overrides ExtraExplosionFx ======================================================
	
	protected override void ExtraExplosionFx(Vector3 position)
	{
		GameObject fx = _napalmPool.ObjectFromPool();
		// the effects have a bug with parenting/localPosition/scale so we do it manually for now
		fx.transform.position = position;
	}

	// overrides ExtraExplosionHasEnded ========================================
	
	protected override void ExtraExplosionHasEnded(Vector3 position)
	{
		// Detection
		TriggersAreaDetection detection	= _napalmDetectionPool.ObjectFromPool().GetComponent<TriggersAreaDetection>();
		detection.transform.position	= position;
		// The radius goes on the detection's y and z scale. The fire fx below is scaled on x and z
		// to the diameter, so radius 3 gives 6.
		detection.transform.localScale	= new Vector3(1.0f, _napalmRadius, _napalmRadius);
		
		FireEffect localFx = _napalmPool.ObjectFromPool().GetComponent<FireEffect>();
		localFx.transform.localScale = new Vector3(_napalmRadius*2.0f, localFx.transform.localScale.y, _napalmRadius*2.0f);
		// the effects have a bug with parenting/localPosition/scale so we do it manually for now
		localFx.transform.position = position;
		localFx.detection = detection;
		_activeFires.Add(localFx);
		
		// this is to make the sticky fire last until world destroy when the menu explodes after a mission failed
		var napalmDuration 				= _stickyFireDuration == -1 ? 999999f : _napalmDuration; 
		
		detection.StartDetection(_napalmDamage, NapalmTick, localFx, _napalmTickInterval);
		detection.detectionDoneEvent += NapalmDetectionDone;
		// Runs once per collected batch. The list is cleared after the check, so the next batch
		// starts empty.
		detection.hasCollectedHittable += delegate(List<Hittable> hittableList, object userData) {
			
			foreach(Hittable h in hittableList) 
			{
				Character c = h.gameObject.GetComponent<Character>();
				// no stick on player
				if(_stickyFire && c != null && !Character.IsCharacterAPlayer(c))
				{
					StickFire(c);
				}
			}
			
			hittableList.Clear();
		};
		detection.EnableTrigger(true);
		
		// When the duration ends, the fire's detection is switched off and destroyed;
		// NapalmFxHasEnded runs later, when the fx itself ends.
		localFx.Init(napalmDuration,
			delegate(SimpleFx fx, object durationEndedArg1, object durationEndedArg2) {
				((FireEffect)fx).detection.EnableTrigger(false);
				GameObject.Destroy(((FireEffect)fx).detection.gameObject);
			},
			null,
			null,
			null, null, null, 
			NapalmFxHasEnded);
	}

	private void NapalmTick(FireEffect fx)
	{
		fx.detection.EnableTrigger(false);
		fx.detection.EnableTrigger(true);
	}
	
	private void NapalmDetectionDone(TriggersAreaDetection sender)
	{
		GameObject.Destroy(sender.gameObject);
	}
	
	private void NapalmFxHasEnded(GameObject sender)
	{
		// A fire missing from the list is logged as an error.
		bool success = _activeFires.Remove(sender.GetComponent<FireEffect>());
		if (!success)
		{
			Debug.LogError("BUG.", this);
		}
	}

	private void StickFire(Character ch)
	{
		if (ch.IsDead)
			return;
		
		// Scans by reference instead of using the dictionary's key lookup; a character that
		// already has an entry gets no second fire.
		using (var enumerator = _activeStickyFireEffectByCharacter.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				var kv = enumerator.Current;
				if (ReferenceEquals(kv.Key, ch))
				{
					return;
				}
			}
		}
		
		if (!ch.gameObject.activeInHierarchy) return;
		
		var localFx = _stickyFirePool.ObjectFromPool().GetComponent<SimpleFx>();
		
		var stickyFire = new StickyFireEffect(localFx, _stickyFirePool, ch, ch.transform, _stickyFireDuration, _stickyFireTickInterval, StickyFireTick);
		_activeStickyFireEffectByCharacter.Add(ch, stickyFire);
		
		// Each StickFire registers one death handler. At death it stops the fx if the effect still
		// holds one, and drops the character's entry.
		ch.eventOnObjectDie.Register(delegate(Hittable sender) {
			
			using (var enumerator = _activeStickyFireEffectByCharacter.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					var kv = enumerator.Current;
					if (ReferenceEquals(kv.Value.target, ch))
					{								
						StickyFireEffect sfx = kv.Value;
						// A fire that has already burnt out no longer holds its fx.
						if (sfx.fireFx != null)
						{
							sfx.fireFx.StopFx();
						}
						
						// The break follows the removal, so the enumerator is never moved again
						// after the dictionary changes, which would throw.
						_activeStickyFireEffectByCharacter.Remove(ch);				
						
						break;
					}
				}
			}
		});
		
		localFx.Init(-1, null); //duration =-1 because of the pool the effect will hide itself when its life time ends
		// Removing before adding keeps a reused pooled fx from holding the handler twice.
		localFx.fXEndEvent -= StickyFireFxHasEnded;
		localFx.fXEndEvent += StickyFireFxHasEnded;
		
		localFx.gameObject.SetActive(true);
		localFx.StartFx();
	}
	
	private void StickyFireTick(StickyFireEffect fx)
	{
		// Each tick deals the sticky fire damage, with this weapon's object as the inflicter and
		// no hit visual.
		DamageProperties localDamage = _stickyFireDamage;
		localDamage.damageInflicter = gameObject;
		localDamage.hasVisual = false;
		fx.target.Hit(localDamage);
	}

	private void StickyFireFxHasEnded(GameObject go)
	{
		SimpleFx parent = Utils.FindAChildWithComponent<SimpleFx>(go);
		if (parent) { go = parent.gameObject; }

		// ObjectBackToPool reports failure by returning false, and that failure is logged.
		var success = _stickyFirePool.ObjectBackToPool(go);

		if (!success)
		{
			Debug.LogError("BUG in Sticky Fire FX HasEnded");
		}
	}

	// events callbacks ========================================================

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_NAPALM;
		}
	}

	public override void Upgrade(EUpgradeType eUpgrade) 
	{
		base.Upgrade(eUpgrade);
		
		switch (eUpgrade) 
		{
		case EUpgradeType.E_AMMO_IMPROVED:

			_magazine.magazineProperties.maxShells = _upgradedMagazineCapacity;

			break;

		case EUpgradeType.E_SLOW_BURN:

			// Only fires started after the upgrade burn longer, because the duration is read when
			// a fire starts.
			_napalmDuration = _upgradedNapalmDuration;

			break;
			
		case EUpgradeType.E_STICKY_FIRE:

			_stickyFire = true;

			break;
			
		case EUpgradeType.E_WIDER_SHOT:

			_bulletRandomLateralSpacing = _upgradedBulletRandomLateralSpacing;
			
			break;
		}
	}

	private void NapalmExplosionSoundHasEnded(GameObject fx)
	{
		_napalmExplosionSoundPool.ObjectBackToPool(fx);
	}
}
