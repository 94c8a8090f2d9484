/*
 * Spawns a wave's characters onto its path and sends each one to a destination zone that has a
 * free spot. On Start it walks its path and every path that follows, collecting the zones it can
 * reach, filed by character class and zone type. It redoes this whenever any path is destroyed.
 * Awake and Start also take part in the scene's readiness count. SpawnWave subscribes to the wave,
 * and each spawn event spawns one rank. At the wave's end the point unsubscribes, goes idle and
 * announces that it is available.
 */
using UnityEngine;
using Valbezo;
using System.Collections.Generic;
using System;

public class SpawnPoint : MonoBehaviour
{
	
	#region Defines
	
	public delegate void SpawnPointIsAvailable(SpawnPoint sp);
	
	public enum ESpawnPointType
	{
		E_SPAWN_POINT_TYPE_NONE,
		E_SPAWN_POINT_TYPE_EASY,
		E_SPAWN_POINT_TYPE_MEDIUM,
		E_SPAWN_POINT_TYPE_HARD
	}
	
	public enum ESpawnPointState
	{
		E_SPAWN_POINT_STATE_IDLE,
		E_SPAWN_POINT_STATE_SPAWNING
	}
	
	#endregion
	
	#region Attributes
	
	[SerializeField]
	private ESpawnPointType                       _spawnPointType;
	private ESpawnPointState                      _spawnPointState;
	private Wave                                  currentWave;
	/// <summary>
	/// Position in the whole wave of the next character, counted across every rank, so "first" and
	/// "last" refer to the wave, not the rank.
	/// </summary>
	private int                                   randomGuyIndex;
	/// <summary>
	/// The position in the wave that gets the random-guy loot.
	/// </summary>
	private int                                   randomGuyInRank;
	
	public static event SpawnPointIsAvailable     spawnPointIsAvailableEvent = delegate {};
	
	[SerializeField]
	private ValbezoPath                             path;
	
	/// <summary>
	/// Reachable zones, filed by character class and then by zone type.
	/// </summary>
	private Dictionary<Character.ECharacterClass, Dictionary<DestinationZone.EDestinationZoneType, HashSet<DestinationZone> > > accessibleShootZones;

	private static float gizmoSphereSize = 1;
	private bool _registeredOnExitScene;
	#endregion
	
	#region Unity Callback Functions
	private void OnDestroy() {
		// Unsubscribes on destroy as well; the flag makes sure this happens once, whichever call
		// comes first.
		OnStartExitScene();
	}
	
	void Awake() {
		accessibleShootZones = new Dictionary<Character.ECharacterClass, Dictionary<DestinationZone.EDestinationZoneType, HashSet<DestinationZone>>>();
		WaveManager.Instance.registerASpawnPoint(this);
		InGameScene.Instance.NbDestinationZoneAndSpawnPointAwakenButNotStarted++;
		ValbezoPath.APathHasBeenDestroyed += APathHasBeenDestroyed;
		InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
		_registeredOnExitScene = true;
	}
	
	private void OnStartExitScene() {
		if (_registeredOnExitScene) {
			ValbezoPath.APathHasBeenDestroyed -= APathHasBeenDestroyed;
			InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
			_registeredOnExitScene = false;
		}
	}
	
	/// <summary>
	/// The zones this point can send characters to: those on its path and the paths after it.
	/// </summary>
	void Start() {
		CollectReachableZones();
		InGameScene.Instance.DestinationZoneOrSpawnPointHasStarted();
	}

	private void CollectReachableZones() {
		// Clearing first lets the walk be redone whenever a path is destroyed.
		accessibleShootZones.Clear();
		List<ValbezoPath> toVisit = new List<ValbezoPath>();
		toVisit.Add(path);
		// A breadth-first walk. A path already in the list is not added again, so loops in the
		// path graph end. A destroyed path is skipped, and the paths after it are not followed
		// from it.
		for (int i = 0; i < toVisit.Count; i++) {
			if (toVisit[i].IsDestroyed)
				continue;
			foreach (DestinationZone dz in toVisit[i].ShootZones)
				registerADestinationZone(dz);
			foreach (ValbezoPath next in toVisit[i].NextPaths)
				if (!toVisit.Contains(next))
					toVisit.Add(next);
		}
	}

	public static event System.Action<SpawnPoint, Character> characterIsSpawned = delegate {};

	#endregion
	
	#region Functions
	
	public ESpawnPointType Type {
		get {
			return _spawnPointType;
		}
	}

	/// <summary>
	/// Both: the point is busy with a wave (not idle).
	/// </summary>
	public bool HasEnemyAndIsNotInWait1() {
		return _spawnPointState != ESpawnPointState.E_SPAWN_POINT_STATE_IDLE;
	}

	public bool HasEnemyAndIsNotInWait2() {
		return _spawnPointState != ESpawnPointState.E_SPAWN_POINT_STATE_IDLE;
	}

	/// <summary>
	/// Lets go of the current wave and goes idle again.
	/// </summary>
	public void Reset() {
		if (currentWave != null)
			WaveHasEnded(currentWave);
	}

	public void registerADestinationZone(DestinationZone dz) {
		if (!accessibleShootZones.ContainsKey(dz.CharacterClass))
			accessibleShootZones[dz.CharacterClass] = new Dictionary<DestinationZone.EDestinationZoneType, HashSet<DestinationZone>>();
		if (!accessibleShootZones[dz.CharacterClass].ContainsKey(dz.ShootZoneType))
			accessibleShootZones[dz.CharacterClass][dz.ShootZoneType] = new HashSet<DestinationZone>();
		// The set ignores a zone that is already registered.
		accessibleShootZones[dz.CharacterClass][dz.ShootZoneType].Add(dz);
	}
	
	private void APathHasBeenDestroyed(ValbezoPath destroyedPath) {
		CollectReachableZones();
	}
	
	public void SpawnWave(Wave wave) {
		currentWave = wave;
		wave.currentSpawnPoint = this;
		_spawnPointState = ESpawnPointState.E_SPAWN_POINT_STATE_SPAWNING;
		wave.WaveSpawnEvent += WaveWantsToSpawnCharacter;
		wave.WaveEndEvent += WaveHasEnded;
		randomGuyIndex = 0;
		// Max(1, ...) keeps the range non-empty: with 5 units the random guy is 0..4, and with 0
		// units it is 0.
		randomGuyInRank = UnityEngine.Random.Range(0, Mathf.Max(1, wave.TotalNumberOfUnits));
	}
	
	private void WaveHasEnded(Wave sender)
	{
		sender.WaveSpawnEvent -= WaveWantsToSpawnCharacter;
		sender.WaveEndEvent -= WaveHasEnded;
		currentWave = null;
		_spawnPointState = ESpawnPointState.E_SPAWN_POINT_STATE_IDLE;
		// Listeners learn the point is free only after both wave handlers have been removed.
		spawnPointIsAvailableEvent(this);
	}

	/// <summary>
	/// One rank: each character goes to a zone with a free spot, in the wave's preferred order of
	/// zone types, and starts a little further back on the path than the one before it.
	/// </summary>
	private void WaveWantsToSpawnCharacter(Wave sender, int nbChar) {
		CharacterPoolManager poolManager = WaveManager.Instance.GetComponent<CharacterPoolManager>();
		for (int i = 0; i < nbChar; i++) {
			DestinationZone zone = null;
			Dictionary<DestinationZone.EDestinationZoneType, HashSet<DestinationZone>> zonesByType;
			if (accessibleShootZones.TryGetValue(sender.CharacterClass, out zonesByType)) {
				foreach (DestinationZone.EDestinationZoneType eType in sender.PreferedDestinationZoneOrder) {
					HashSet<DestinationZone> zones;
					if (zonesByType.TryGetValue(eType, out zones)) {
						// HashSet order is not defined, so which free zone of a type is picked is
						// not fixed.
						foreach (DestinationZone dz in zones) {
							if (dz.FreeSpotCount > 0) {
								zone = dz;
								break;
							}
						}
					}
					if (zone != null)
						break;
				}
			}
			// One failure ends the whole rank: the rest of nbChar is not tried, and the wave gets
			// a single NothingSpawned.
			if (zone == null) {
				sender.NothingSpawned(WaveManager.ENotSpawnedCause.E_NOT_SPAWNED_CAUSE_NO_SHOOTZONE);
				return;
			}

			Character character = poolManager.GetCharacter(sender.CharacterType);
			if (character == null) {
				sender.NothingSpawned(WaveManager.ENotSpawnedCause.E_NOT_SPAWNED_CAUSE_EMPTY_POOL);
				return;
			}
			int index = randomGuyIndex++;
			// Offsets are spread evenly in 0..1: for nbChar 4 they are 0.125, 0.375, 0.625 and
			// 0.875. Example: 6 units in ranks of 3 give indices 3, 4 and 5 in the second rank,
			// and 5 is the last.
			SpawnOneCharacter(character.gameObject, (i + 0.5f) / nbChar, zone, index == 0, index == sender.TotalNumberOfUnits - 1, index == randomGuyInRank);
		}
	}

	private void SpawnOneCharacter(GameObject character, float fPathOffset, DestinationZone zone, bool bFirstCharOfTheWave, bool bLastCharOfTheWave, bool bIsTheRandomGuy) {
		Character ch = character.GetComponent<Character>();
		Wave.ELootOverrideType lootOverride = currentWave.LootOverrideType;
		if (lootOverride == Wave.ELootOverrideType.E_LOOT_OVERRIDE_TYPE_ALL
			|| (lootOverride == Wave.ELootOverrideType.E_LOOT_OVERRIDE_TYPE_FIRST_GUY && bFirstCharOfTheWave)
			|| (lootOverride == Wave.ELootOverrideType.E_LOOT_OVERRIDE_TYPE_LAST_GUY && bLastCharOfTheWave)
			|| (lootOverride == Wave.ELootOverrideType.E_LOOT_OVERRIDE_TYPE_RANDOM_GUY && bIsTheRandomGuy))
			ch.LootProperties = currentWave.OverridenLootProperties;

		// The spot is reserved before the character is placed and handed to the wave, so the zone
		// already counts it as taken.
		zone.ReserveASpot(character);
		Wave wave = currentWave;
		CharacterControllerWalking walking = ch.controller.Get<CharacterControllerWalking>();
		walking.m_WidthOffset = fPathOffset;
		walking.Spline = path;
		// The character starts at the first point of the path's spline.
		character.transform.position = path.Spline.GetIterator().GetPosition();
		wave.ActuallySpawnACharacter(ch);
		characterIsSpawned(this, ch);
	}
	#endregion
	
	#region Gizmos
	private void OnDrawGizmosSelected() {
		if (path != null)
			Gizmos.DrawLine(transform.position, path.transform.position);
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, gizmoSphereSize);
	}
	#endregion
}
