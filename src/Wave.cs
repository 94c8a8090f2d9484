/*
 * Describes one enemy wave and runs it frame by frame. The constructors fill in its description
 * from a template, a constructor struct or another wave, and Start resets the dynamic counters and
 * completes the preferred spawn-point and zone lists. Update asks for a rank of units every
 * fTimeBetween seconds through WaveSpawnEvent, marks the wave finished once every unit has spawned
 * and none is active, and fires TriggerEvent once when the next-wave condition is met. The spawner
 * reports each character through ActuallySpawnACharacter, and deaths lower the active count,
 * raising NotAnyoneLeft at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Random = UnityEngine.Random;

public class Wave
{
	////////////////////////////////////////////////////////////////////////
	// Datas
	public		 enum	ELootOverrideType
	{
		E_LOOT_OVERRIDE_TYPE_NONE	= 0,
		E_LOOT_OVERRIDE_TYPE_LAST_GUY,
		E_LOOT_OVERRIDE_TYPE_FIRST_GUY,
		E_LOOT_OVERRIDE_TYPE_RANDOM_GUY,
		E_LOOT_OVERRIDE_TYPE_ALL
	}
	/// <summary>
	/// Loot override settings, copied by the copy constructor; the properties object is otherwise
	/// built on first read from the pattern and chance.
	/// </summary>
	private		 ELootOverrideType						_lootOverrideType;
	private		 CratePattern							_overridenLootPattern;
	private		 float									_overridenLootChance;
	private		 LootProperties							_overridenLootProperties;

	/// <summary>
	/// fTimeBetween is the number of seconds between two rank requests; numberOfCharInARank caps
	/// how many units one request asks for.
	/// </summary>
	private		 float									fTimeBetween;
	private		 int									_totalNumberOfUnits;
	private		 int									numberOfCharInARank;
	private		 Character.ECharacterType				_characterType;

	/// <summary>
	/// Update handles only the first four conditions; a MANUAL or INFINITE wave fires TriggerEvent
	/// only through TriggerManually.
	/// </summary>
	public	 enum ENextWaveCondition
	{
		E_NEXT_WAVE_CONDITION_TIMER	= 0,
		E_NEXT_WAVE_CONDITION_FINISHED,

		E_NEXT_WAVE_CONDITION_NOT_ANYONE_LEFT,
		E_NEXT_WAVE_CONDITION_NOT_ANYONE_LEFT_FROM_THIS_WAVE,

		E_NEXT_WAVE_CONDITION_MANUAL,

		E_NEXT_WAVE_CONDITION_INFINITE
	}
	public		 ENextWaveCondition						_nextWaveCondition;
	/// <summary>
	/// Seconds after Start at which the TIMER condition fires.
	/// </summary>
	private		 float									fWaveTimerTrigger;

	private Character.ECharacterClass						_characterClass;
	private List<DestinationZone.EDestinationZoneType>		_preferedSDestinationZoneOrder;
	private List<SpawnPoint.ESpawnPointType>				_preferedSpawnPointOrder;

	public	 enum ETweenType
	{
		ET_AroundShootzone
	}

	/// <summary>
	/// Index of the wave launched after this one, or TERMINAL_WAVE.
	/// </summary>
	public const int								TERMINAL_WAVE = -1;
	public		 int									_gotoWaveIndex = TERMINAL_WAVE;
	public		 int									_posInPattern;
	public		 bool									_difficulty;
	public		 int									_curTriggerByWaveCount;
	public		 float									_timeBetweenWaves;
	public		 bool									isStarter;
	public		 DestinationZone						zone;
	public		 SpawnPoint								currentSpawnPoint;
	public		 ETweenType								tweenType;
	public		 Dictionary<int, Wave>					_moreWave = new Dictionary<int, Wave>();
	public		 bool									displayGizmos;
	public		 object									testSortie;

	////////////////////////////////////////////////////////////////////////
	// Dynamic datas
			 int									virtualCurrentNumberOfSpawnedUnits;
			 /// <summary>
			 /// Absolute Time.time of the next rank request.
			 /// </summary>
			 float									fNextSpawnTime;
			 float									fWaveTimer;
			 /// <summary>
			 /// Characters of this wave spawned and not yet dead; the death handler keeps it from
			 /// going below 0.
			 /// </summary>
			 int									numberOfActiveEnemiesInThisWave;
			 /// <summary>
			 /// bFinished and bTrigger make WaveEndEvent and TriggerEvent fire at most once per
			 /// Start.
			 /// </summary>
			 bool									bFinished;
			 bool									bTrigger;

	////////////////////////////////////////////////////////////////////////
	// delegates and events
	public	 delegate void TriggerNextWaveCallback(Wave sender);
	public	 event TriggerNextWaveCallback			TriggerEvent;

	public	 delegate void WaveSpawnCallback(Wave sender, int nbChar);
	public	 event WaveSpawnCallback				WaveSpawnEvent;

	public	 delegate void WaveEndCallback(Wave sender);
	public	 event WaveEndCallback					WaveEndEvent;

	public	 event TriggerNextWaveCallback			NotAnyoneLeft;
	public	 event Action<SpawnPoint, Character>	CharacterIsSpawnedAt;
	public	 event Action<object, WaveManager.ENotSpawnedCause> NothingHasBeenSpawned;
	public	 event WaveEndCallback					WaitingNoMoreCharacter;

	/// <summary>
	/// Static: wave intro and reload steps shown by the HUD.
	/// </summary>
	public	 static event Action					DispatchNextWaveIntroFx;
	public	 static event Action					FinalDispatchTimer;
	public	 static event Action					ReloadStarted;
	public	 static event Action					ReloadEnded;

	//
	////////////////////////////////////////////////////////////////////////

	public Wave(Wave copy, SpawnAndDestinationTemplate template, Character.ECharacterType characterType)
	{
		// Copies both the description and the current dynamic state, plus the subscribers of
		// TriggerEvent, WaveSpawnEvent and WaveEndEvent; the other events start with no
		// subscribers.
		this._totalNumberOfUnits				= copy._totalNumberOfUnits;
		this.virtualCurrentNumberOfSpawnedUnits = copy.virtualCurrentNumberOfSpawnedUnits;
		this.fTimeBetween						= copy.fTimeBetween;
		this.fNextSpawnTime						= copy.fNextSpawnTime;
		this.numberOfCharInARank				= copy.numberOfCharInARank;
		// The character type comes from the argument, not from the copied wave.
		this._characterType						= characterType;
		this._characterClass					= copy._characterClass;

		this._nextWaveCondition					= copy._nextWaveCondition;
		this.fWaveTimerTrigger					= copy.fWaveTimerTrigger;

		this.fWaveTimer							= copy.fWaveTimer;
		this.numberOfActiveEnemiesInThisWave	= copy.numberOfActiveEnemiesInThisWave;
		this.bFinished							= copy.bFinished;
		this.bTrigger							= copy.bTrigger;

		this.TriggerEvent						= copy.TriggerEvent;
		this.WaveSpawnEvent						= copy.WaveSpawnEvent;
		this.WaveEndEvent						= copy.WaveEndEvent;

		this._preferedSDestinationZoneOrder		= new List<DestinationZone.EDestinationZoneType>(copy._preferedSDestinationZoneOrder);
		this._preferedSpawnPointOrder			= new List<SpawnPoint.ESpawnPointType>(copy._preferedSpawnPointOrder);
		// A template replaces both preferred orders copied from the source wave.
		if (template != null)
		{
			this._preferedSpawnPointOrder		= new List<SpawnPoint.ESpawnPointType>(template.preferedSpawnPointOrder);
			this._preferedSDestinationZoneOrder	= new List<DestinationZone.EDestinationZoneType>(template.preferedDestinationZoneOrder);
		}

		this._lootOverrideType					= copy._lootOverrideType;
		this._overridenLootPattern				= copy._overridenLootPattern;
		this._overridenLootChance				= copy._overridenLootChance;
		this._overridenLootProperties			= copy._overridenLootProperties;
	}

	public Wave()
	{
		this._preferedSDestinationZoneOrder		= new List<DestinationZone.EDestinationZoneType>();
		this._preferedSpawnPointOrder			= new List<SpawnPoint.ESpawnPointType>();
	}

	/// <summary>
	/// Takes timing and counts from constructor.template. The character type keeps its default, and
	/// both preferred orders start empty until Start completes them.
	/// </summary>
	public Wave(ref WaveConstructor constructor)
	{
		this.fTimeBetween						= constructor.template.timeBetween;
		this._totalNumberOfUnits				= constructor.template.totalNumberOfUnits;
		this.numberOfCharInARank				= constructor.template.numberOfCharInARank;
		this._characterClass					= constructor.template.characterClass;

		this._lootOverrideType					= constructor.OverrideLootMethod;
		this._overridenLootPattern				= constructor.OverridenLootPattern;
		this._overridenLootChance				= constructor.OverridenLootChance;

		this._nextWaveCondition					= constructor.nextWaveCondition;
		this.fWaveTimerTrigger					= constructor.waveTimer;

		this._preferedSDestinationZoneOrder		= new List<DestinationZone.EDestinationZoneType>();
		this._preferedSpawnPointOrder			= new List<SpawnPoint.ESpawnPointType>();
	}
		
	public	void	Start()
	{
		this.virtualCurrentNumberOfSpawnedUnits = 0;

		// The delay before the first spawn becomes an absolute time: 2 s started at Time.time 10
		// gives 12, however often the wave is started.
		this.fNextSpawnTime						= this._timeBetweenWaves + Time.time;
		this.fWaveTimer							= 0.0f;
		this.numberOfActiveEnemiesInThisWave	= 0;
		this.bFinished							= false;
		this.bTrigger							= false;
		// A wave started again waits for a spawn point anew.
		this.currentSpawnPoint					= null;

		// Every value missing from a preferred list is appended, so explicit preferences come
		// first and every type is still accepted.
		Wave.completeOrderList<DestinationZone.EDestinationZoneType>(ref this._preferedSDestinationZoneOrder);
		Wave.completeOrderList<SpawnPoint.ESpawnPointType>(ref this._preferedSpawnPointOrder);
	}

	public	Character.ECharacterType				CharacterType				{ get { return this._characterType; } }
	public	Character.ECharacterClass				CharacterClass				{ get { return this._characterClass; } }
	public	List<DestinationZone.EDestinationZoneType>	PreferedDestinationZoneOrder	{ get { return this._preferedSDestinationZoneOrder; } }
	public	List<SpawnPoint.ESpawnPointType>		PreferedSpawnPointOrder		{ get { return this._preferedSpawnPointOrder; } }
	public	ELootOverrideType						LootOverrideType			{ get { return this._lootOverrideType; } }
	public	int										TotalNumberOfUnits			{ get { return this._totalNumberOfUnits; } }
	public	int										NumberOfActiveEnemies		{ get { return this.numberOfActiveEnemiesInThisWave; } }
	public	bool									IsFinished					{ get { return this.bFinished; } }

	/// <summary>
	/// The loot the override gives (built once from the overriden pattern and chance).
	/// </summary>
	public	LootProperties	OverridenLootProperties
	{
		get
		{
			if (this._overridenLootProperties == null)
				this._overridenLootProperties	= new LootProperties(this._overridenLootPattern, this._overridenLootChance);
			return this._overridenLootProperties;
		}
	}

	/// <summary>
	/// Fires TriggerEvent of a MANUAL wave, once.
	/// </summary>
	public	void	TriggerManually()
	{
		if (!this.bTrigger)
		{
			this.bTrigger						= true;
			this.FireTriggerNextWaveEvent();
		}
	}

	public	void	Update()
	{
		// One rank is asked for every fTimeBetween seconds until every unit is spawned.
		if (this.virtualCurrentNumberOfSpawnedUnits < this._totalNumberOfUnits && Time.time >= this.fNextSpawnTime)
		{
			// Each request moves the time on by exactly one interval, so a frame asks for at most
			// one rank. Mathf.Min caps the last rank: with 10 units, ranks of 4 and every spawn
			// reported before the next request, the requests are 4, 4, then 2.
			this.fNextSpawnTime					+= this.fTimeBetween;
			if (this.WaveSpawnEvent != null)
				this.WaveSpawnEvent(this, Mathf.Min(this.numberOfCharInARank, this._totalNumberOfUnits - this.virtualCurrentNumberOfSpawnedUnits));
		}

		if (this.virtualCurrentNumberOfSpawnedUnits >= this._totalNumberOfUnits)
		{
			// Finishing needs every unit spawned and none active, so a wave with 0 units finishes
			// on its first Update.
			if (this.numberOfActiveEnemiesInThisWave <= 0)
			{
				if (this.bFinished == false)
				{
					UnityEngine.Debug.Log("[Wave] finished!");
					this.bFinished					= true;
					if (this.WaveEndEvent != null)
						this.WaveEndEvent(this);
				}
			}
		}

		if (this._nextWaveCondition == ENextWaveCondition.E_NEXT_WAVE_CONDITION_TIMER)
		{
			// fWaveTimer counts seconds since Start and grows at the end of each Update, so this
			// check sees the total up to the previous frame.
			if (this.fWaveTimer >= this.fWaveTimerTrigger)
			{
				if (!this.bTrigger)
				{
					this.bTrigger					= true;
					this.FireTriggerNextWaveEvent();
				}
			}
		}
		else if (this._nextWaveCondition == ENextWaveCondition.E_NEXT_WAVE_CONDITION_FINISHED)
		{
			if (this.bFinished)
			{
				if (!this.bTrigger)
				{
					UnityEngine.Debug.Log("[Wave] finished so trigger next wave!");
					this.bTrigger					= true;
					this.FireTriggerNextWaveEvent();
				}
			}
		}
		else if (this._nextWaveCondition == ENextWaveCondition.E_NEXT_WAVE_CONDITION_NOT_ANYONE_LEFT)
		{
			// This condition fires as soon as the active count is 0, which already holds before
			// the first spawn.
			if (this.numberOfActiveEnemiesInThisWave <= 0)
			{
				if (!this.bTrigger)
				{
					UnityEngine.Debug.Log("[Wave] not anyone left so trigger next wave!");
					this.bTrigger					= true;
					this.FireTriggerNextWaveEvent();
				}
			}
		}
		else if (this._nextWaveCondition == ENextWaveCondition.E_NEXT_WAVE_CONDITION_NOT_ANYONE_LEFT_FROM_THIS_WAVE)
		{
			// This variant also waits until every unit has spawned.
			if (this.virtualCurrentNumberOfSpawnedUnits >= this._totalNumberOfUnits)
			{
				if (this.numberOfActiveEnemiesInThisWave <= 0)
				{
					if (!this.bTrigger)
					{
						UnityEngine.Debug.Log("[Wave] not anyone left from this wave so trigger next wave!");
						this.bTrigger				= true;
						this.FireTriggerNextWaveEvent();
					}
				}
			}
		}

		this.fWaveTimer							+= Time.deltaTime;
	}

	public	void	ActuallySpawnACharacter(Character ch)
	{
		// The wave listens to each of its characters so it can count deaths.
		ch.SomethingHappenToThisCharacter		+= this.SomethingHappenedToACharacterOfThisWave;

		// The spawned count moves on only per character actually reported, and it feeds both the
		// rank size and the finish checks in Update.
		++this.virtualCurrentNumberOfSpawnedUnits;
		++this.numberOfActiveEnemiesInThisWave;

		if (this.CharacterIsSpawnedAt != null)
			this.CharacterIsSpawnedAt(this.currentSpawnPoint, ch);
	}

	/// <summary>
	/// The spawn point could not spawn the rank asked for.
	/// </summary>
	public	void	NothingSpawned(WaveManager.ENotSpawnedCause because)
	{
		if (this.NothingHasBeenSpawned != null)
			this.NothingHasBeenSpawned(this, because);
	}

	public	string	GetName()
	{
		return string.Format("{0} {1}/{2} ({3})", this._characterType, this.virtualCurrentNumberOfSpawnedUnits, this._totalNumberOfUnits, this._nextWaveCondition);
	}

	/// <summary>
	/// The time for the crates has come: the wave spawns nobody more and ends with the units already out.
	/// </summary>
	public	void	CrateSpawnDelayIsReached(string crateName)
	{
		// Lowering the total to the number already spawned stops rank requests and lets Update
		// finish the wave once the active count reaches 0.
		this._totalNumberOfUnits				= this.virtualCurrentNumberOfSpawnedUnits;
	}

	/// <summary>
	/// Whether the wave takes the spawn point that just became available: a launched wave that
	/// has none yet takes it, when its type is among the preferred ones.
	/// </summary>
	public	bool	characterSpawnDone(SpawnPoint sp)
	{
		if (this.currentSpawnPoint != null || !this._preferedSpawnPointOrder.Contains(sp.Type))
			return false;
		sp.SpawnWave(this);
		return true;
	}

	public	void	OnDrawGizmos()
	{
		if (this.currentSpawnPoint != null && this.zone != null)
			Gizmos.DrawLine(this.currentSpawnPoint.transform.position, this.zone.transform.position);
	}

	public	void	OnDrawGizmosSelected()
	{
		if (this.zone != null)
			Gizmos.DrawWireCube(this.zone.transform.position, Vector3.one);
	}

	#region private methods
	private static void	completeOrderList<EnumType>(ref List<EnumType> incompleteOrder)
	{
		// Enum.GetValues returns values in ascending numeric order, and the missing ones are
		// appended in that order.
		foreach (EnumType eType in Enum.GetValues(typeof(EnumType)))
		{
			if (incompleteOrder.Contains(eType) == false)
				incompleteOrder.Add(eType);
		}
	}

	private void	SomethingHappenedToACharacterOfThisWave(
        GameObject go,
        Character.ECharacterEventType eEventType
    )
    {
		// Only the death lowers the count (REALLY_DIED follows it for the same character).
		if (eEventType != Character.ECharacterEventType.E_CHARACTER_EVENT_DIED)
			return;
		// Detaches on death, so each character lowers the count at most once.
		go.GetComponent<Character>().SomethingHappenToThisCharacter -= this.SomethingHappenedToACharacterOfThisWave;
		// The guard keeps the count at or above 0, and NotAnyoneLeft fires only on the step from 1
		// to 0.
		if(this.numberOfActiveEnemiesInThisWave>0)
		{
			--this.numberOfActiveEnemiesInThisWave;
			if (this.numberOfActiveEnemiesInThisWave == 0 && this.NotAnyoneLeft != null)
				this.NotAnyoneLeft(this);
		}
	}

	private	void	FireTriggerNextWaveEvent()
	{
		if (this.TriggerEvent != null)
			this.TriggerEvent(this);
	}
	#endregion
}
