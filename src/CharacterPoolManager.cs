/*
 * Keeps one object pool per character type, keyed in Awake by the characterType of each serialized
 * pool's prefab. The mission's overrides are wired into the pools only after two calls have both
 * run, in either order: SpawnPointAndDestinationZoneIsStarted, which Start makes, and
 * AddOverridableCharacterAttributes. Whichever of them comes second calls StartThePools.
 * GetCharacter takes characters out of a pool. They go back when the static character event
 * reports REALLY_DIED, or all at once through CreatePoolFor with UNKNOW_CHARACTER.
 */
using UnityEngine;
using System.Collections.Generic;
using Valbezo;
using System;

public class CharacterPoolManager : MonoBehaviour
{
	/// <summary>
	/// Per-type state: the mission's overrides, if any matched this type, and the pool they are
	/// wired into. isGood becomes true once StartThePools has handled the entry.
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
	/// <summary>
	/// Types whose pools still wait for StartThePools. StartThePools empties this list, so any
	/// later run of it does nothing.
	/// </summary>
	private List<Character.ECharacterType> _poolsToStart;
	private bool _started = false;
	private bool _attribSet = false;
	private Dictionary<Character.ECharacterType, CharacterPool> Pools;

	void Awake() {
		Pools = new Dictionary<Character.ECharacterType, CharacterPool>();
		_poolsToStart = new List<Character.ECharacterType>();
		foreach (Pool pool in _characterPools) {
			Character.ECharacterType eType = pool.prefab.GetComponent<Character>().characterType;
			CharacterPool characterPool = new CharacterPool();
			characterPool.characterPool = pool;
			// A type listed twice keeps only its last pool in the dictionary but is queued twice,
			// so StartThePools handles that entry twice.
			Pools[eType] = characterPool;
			_poolsToStart.Add(eType);
		}
		// The event is static, so OnDestroy must remove the handler; otherwise the event keeps
		// calling into the destroyed manager.
		Character.SomethingHappenToAnyCharacter += SomethingHappenToAnyCharacter;
	}

	void OnDestroy() {
		Character.SomethingHappenToAnyCharacter -= SomethingHappenToAnyCharacter;
	}
	
	// Use this for initialization
	void Start ()
	{
		SpawnPointAndDestinationZoneIsStarted();
	}
	
	/// <summary>
	/// Each pool gives its instances the overrides of the mission, when it has some.
	/// </summary>
	private void StartThePools() {
		foreach (Character.ECharacterType eType in _poolsToStart) {
			CharacterPool characterPool = Pools[eType];
			// A type with no matched override keeps its pool's callbacks as they were.
			if (characterPool.overridableAttributes != null) {
				characterPool.characterPool.onInstanceCreated = characterPool.overridableAttributes.PoolInitializerFunction;
				characterPool.characterPool.onInstanceTaken = characterPool.overridableAttributes.PoolGetterFunction;
			}
			characterPool.isGood = true;
		}
		_poolsToStart.Clear();
	}

	private void SomethingHappenToAnyCharacter(GameObject character, Character.ECharacterEventType eEventType) {
		if (eEventType == Character.ECharacterEventType.E_CHARACTER_EVENT_REALLY_DIED) {
			DeactivateCharacter(character);
		}
	}

	private void DeactivateCharacter(GameObject character) {
		// The character's type must have a pool here, or the dictionary lookup throws.
		Pools[character.GetComponent<Character>().characterType].characterPool.ObjectBackToPool(character);
	}

	/// <summary>
	/// A character of that type out of its pool, null when there is no pool for it.
	/// </summary>
	public Character GetCharacter(Character.ECharacterType eCharacterType) {
		CharacterPool characterPool;
		if (!Pools.TryGetValue(eCharacterType, out characterPool)) {
			return null;
		}
		return characterPool.characterPool.ObjectFromPool().GetComponent<Character>();
	}
	
	public void AddOverridableCharacterAttributes(List<WaveManager.OverridableCharacterAttributes> overridenAttributes, WaveManager.EMission eMission) {
		foreach (WaveManager.OverridableCharacterAttributes attributes in overridenAttributes) {
			// Attributes for another mission, or for a type without a pool, are ignored. When two
			// entries match the same type, the last one wins. Calls made after the pools have
			// started still store attributes, but nothing rewires the pools.
			if (attributes.overrideForMission == eMission && Pools.ContainsKey(attributes.eCharacterType)) {
				Pools[attributes.eCharacterType].overridableAttributes = attributes;
			}
		}
		_attribSet = true;
		if (_started) {
			StartThePools();
		}
	}

	/// <summary>
	/// Sizes the pool of a character type; UNKNOW_CHARACTER with 0 recalls every character.
	/// </summary>
	public void CreatePoolFor(Character.ECharacterType eCharacterType, int count) {
		// This branch does not read count, and every active Character in the scene goes back to
		// its pool.
		if (eCharacterType == Character.ECharacterType.UNKNOW_CHARACTER) {
			foreach (Character character in FindObjectsOfType<Character>()) {
				DeactivateCharacter(character.gameObject);
			}
			return;
		}
		foreach (KeyValuePair<Character.ECharacterType, CharacterPool> entry in Pools) {
			if (entry.Key == eCharacterType) {
				// Keys are unique, so at most one entry is sized. A count of zero or less creates
				// nothing.
				for (int i = 0; i < count; i++) {
					entry.Value.characterPool.Instantiate();
				}
			}
		}
	}

	/// <summary>
	/// Lets the destination zones and spawn points start working: the pools start once the
	/// mission's overrides are known.
	/// </summary>
	public void SpawnPointAndDestinationZoneIsStarted() {
		_started = true;
		if (_attribSet) {
			StartThePools();
		}
	}
}
