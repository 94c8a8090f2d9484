/*
 * Base class for the zones that characters walk to. Each point of the attached EditablePointArray
 * is a spot, and a set of free spot indices records which spots are taken. Awake fills that set
 * and raises the scene's awaken-but-not-started count. Start registers the zone with WaveManager
 * and lowers that count again; subclasses hook extra work into ExtraAwake and ExtraStart. A
 * character holding a spot is watched through its own event, and on E_CHARACTER_EVENT_DIED
 * CancelSpotReservation puts the spot back.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(EditablePointArray))]
public abstract class DestinationZone : MonoBehaviour
{
	public enum EDestinationZoneType
	{
		E_SHOOT_ZONE_TYPE_NONE = 0,
		E_SHOOT_ZONE_TYPE_EASY = 1,
		E_SHOOT_ZONE_TYPE_MEDIUM = 2,
		E_SHOOT_ZONE_TYPE_HARD = 3,
		E_SHOOT_ZONE_TYPE_ENDLESS_HARD = 4
	};
	
	#region Attributes
	
	[SerializeField]
	private EDestinationZoneType                   _shootZoneType;
	[SerializeField]
	private Character.ECharacterClass              _characterClass;
	
	public int                                     m_DijsktraId; //here and public for optimization purpose
	
	/// <summary>
	/// Indices into the point array that no character holds; Awake fills it with 0 to Count-1.
	/// </summary>
	protected HashSet<int>                                      _availableShootSpots;
	/// <summary>
	/// Index of the last spot handed out; each ReserveASpot overwrites it.
	/// </summary>
	protected int                                               _reservedPosition;
	private EditablePointArray                                  _points;

	public EDestinationZoneType ShootZoneType
	{
		get { return _shootZoneType; }
	}

	public Character.ECharacterClass CharacterClass
	{
		get { return _characterClass; }
	}

	public int FreeSpotCount
	{
		get { return _availableShootSpots.Count; }
	}

	/// <summary>
	/// World position of a spot.
	/// </summary>
	public Vector3 SpotPosition(int spot)
	{
		return _points[spot];
	}
	#endregion
	
	#region Unity Callback Functions
	void Awake()
	{
		_points = GetComponent<EditablePointArray>();
		_availableShootSpots = new HashSet<int>();
		for (int i = 0; i < _points.Count; i++)
		{
			_availableShootSpots.Add(i);
		}
		InGameScene.Instance.NbDestinationZoneAndSpawnPointAwakenButNotStarted++;
		ExtraAwake();
	}


	void Start()
	{
		WaveManager.Instance.registerADestinationZone(this);
		ExtraStart();
		InGameScene.Instance.DestinationZoneOrSpawnPointHasStarted();
	}
	#endregion
	#region Private functions
	
	protected virtual void ExtraAwake()
	{
		
	}

	protected virtual void ExtraStart()
	{
		
	}
	#endregion
	
	#region Different Actions
	
	/// <summary>
	/// Gives the character a free spot picked at random; it keeps it until it dies or leaves.
	/// </summary>
	public void ReserveASpot(GameObject character) {
		Character ch = character.GetComponent<Character>();
		// Needs a free spot: with none, the array is empty and freeSpots[0] throws. SpawnPoint
		// only picks zones whose FreeSpotCount is above zero.
		int[] freeSpots = new int[_availableShootSpots.Count];
		_availableShootSpots.CopyTo(freeSpots);
		_reservedPosition = freeSpots[Random.Range(0, freeSpots.Length)];
		_availableShootSpots.Remove(_reservedPosition);
		ch.shootProperties.shootSpot = _reservedPosition;
		ch.shootProperties.shootZoneDestination = this;
		ch.SomethingHappenToThisCharacter += SomethingHappenedToACharacterInTheShootingZone;
	}
	
	/// <summary>
	/// Puts the spot back, marks the character as holding none (-1) and stops listening to it. The
	/// character's shootZoneDestination is left unchanged.
	/// </summary>
	public void CancelSpotReservation(Character ch) {
		_availableShootSpots.Add(ch.shootProperties.shootSpot);
		ch.shootProperties.shootSpot = -1;
		ch.SomethingHappenToThisCharacter -= SomethingHappenedToACharacterInTheShootingZone;
	}
	
	public void SomethingHappenedToACharacterInTheShootingZone(GameObject character, Character.ECharacterEventType eEventType) {
		if (eEventType == Character.ECharacterEventType.E_CHARACTER_EVENT_DIED) {
			CancelSpotReservation(character.GetComponent<Character>());
		}
	}
	#endregion
}
