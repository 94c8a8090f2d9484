using UnityEngine;
using System.Collections.Generic;
using Valbezo;
using System;

public class CharacterPoolManager : MonoBehaviour
{
	/// <summary>
	/// Serializable, so its public fields show per entry in the Inspector.
	/// </summary>
	[Serializable]
	private class CharacterPool {
		public WaveManager.OverridableCharacterAttributes overridableAttributes;
		[HideInInspector]
		public bool isGood;
		public Pool characterPool;
	}
	[SerializeField]
	private List<Pool> _characterPools;
	private List<Character.ECharacterType> _poolsToStart;
	private bool _started = false;
	private bool _attribSet = false;
	/// <summary>
	/// There is at most one pool per character type, because the type is the key.
	/// </summary>
	private Dictionary<Character.ECharacterType, CharacterPool> Pools;

	void Awake() {
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	private void StartThePools() {
		
	}

	private void DeactivateCharacter(GameObject go) {
		
	}
	
	public void AddOverridableCharacterAttributes(List<WaveManager.OverridableCharacterAttributes> overridenAttributes, WaveManager.EMission eMission) {
		
	}

	/// <summary>
	/// Sizes the pool of a character type; UNKNOW_CHARACTER with 0 recalls every character.
	/// </summary>
	public void CreatePoolFor(Character.ECharacterType eCharacterType, int count) {
		throw new NotImplementedException();
	}

	/// <summary>
	/// Lets the destination zones and spawn points start working.
	/// </summary>
	public void SpawnPointAndDestinationZoneIsStarted() {
		throw new NotImplementedException();
	}
}
