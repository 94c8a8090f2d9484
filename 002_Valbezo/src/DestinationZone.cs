using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(EditablePointArray))]
public abstract class DestinationZone : MonoBehaviour
{
	/// <summary>
	/// Values are explicit, so stored or cast numbers keep their meaning.
	/// </summary>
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
	/// Free spot indices. The set holds each index at most once.
	/// </summary>
	protected HashSet<int>                                      _availableShootSpots;
	protected int                                               _reservedPosition;
	#endregion
	
	#region Unity Callback Functions
	void Awake()
	{
		
	}


	void Start()
	{
		
	}
	#endregion
	#region Private functions
	
	/// <summary>
	/// Hooks for subclasses. The base versions are empty, so overrides need not call them.
	/// </summary>
	protected virtual void ExtraAwake()
	{
		
	}

	protected virtual void ExtraStart()
	{
		
	}
	#endregion
	
	#region Different Actions
	
	public void ReserveASpot(GameObject character) {
	}
	
	public void CancelSpotReservation(Character ch) {
	}
	
	public void SomethingHappenedToACharacterInTheShootingZone(GameObject character, Character.ECharacterEventType eEventType) {
	}
	#endregion
}
