using UnityEngine;
using Valbezo;
using System.Collections.Generic;
using System;

public class SpawnPoint : MonoBehaviour
{
	
	#region Defines
	
	public delegate void SpawnPointIsAvailable(SpawnPoint sp);
	
	/// <summary>
	/// Difficulty of a spawn point. NONE comes first, so it is the default value.
	/// </summary>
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
	private int                                   randomGuyIndex;
	private int                                   randomGuyInRank;
	
	/// <summary>
	/// Starts with an empty handler, so raising the event never meets a null delegate.
	/// </summary>
	public static event SpawnPointIsAvailable     spawnPointIsAvailableEvent = delegate {};
	
	[SerializeField]
	private ValbezoPath                             path;
	
	/// <summary>
	/// Nested by character class, then by zone type. The inner HashSet ignores a zone that
	/// registers twice.
	/// </summary>
	private Dictionary<Character.ECharacterClass, Dictionary<DestinationZone.EDestinationZoneType, HashSet<DestinationZone> > > accessibleShootZones;

	/// <summary>
	/// Static, so every spawn point draws its gizmo sphere at the same size.
	/// </summary>
	private static float gizmoSphereSize = 1;
	private bool _registeredOnExitScene;
	#endregion
	
	#region Unity Callback Functions
	private void OnDestroy() {
	}
	
	void Awake() {
	}
	
	private void OnStartExitScene() {
	}
	
	void Start() {
	}

	/// <summary>
	/// Starts with an empty handler, so raising the event never meets a null delegate.
	/// </summary>
	public static event System.Action<SpawnPoint, Character> characterIsSpawned = delegate {};

	#endregion
	
	#region Functions
	
	public ESpawnPointType Type {
		get {
			return _spawnPointType;
		}
	}

	public bool HasEnemyAndIsNotInWait1() {
		throw new NotImplementedException();
	}

	public bool HasEnemyAndIsNotInWait2() {
		throw new NotImplementedException();
	}

	public void Reset() {
		throw new NotImplementedException();
	}

	public void registerADestinationZone(DestinationZone dz) {
	}
	
	private void APathHasBeenDestroyed(ValbezoPath destroyedPath) {
	}
	
	public void SpawnWave(Wave wave) {
	}
	
	private void WaveHasEnded(Wave sender)
	{
	}

	private void WaveWantsToSpawnCharacter(Wave sender, int nbChar) {
	}
	
	private void SpawnOneCharacter(GameObject character, float fPathOffset, DestinationZone sz, bool bFirstCharOfTheWave, bool bLastCharOfTheWave, bool bIsTheRandomGuy) {
	}
	#endregion
	
	#region Gizmos
	private void OnDrawGizmosSelected() {
	}

	private void OnDrawGizmos() {
	}
	#endregion
}
