/*
 * Counts ammo used per weapon and deaths per kind of hittable, keeps the counts in PlayerPrefs
 * across sessions, and sends them to analytics in fixed batches. Start lays out one counter per
 * weapon followed by one per hittable type, then subscribes to the weapon, death and mission
 * events, and each shot or death bumps its counter. When the scene starts exiting, every counter
 * sends its whole batches and saves, and then the handlers are dropped. A finished mission is
 * logged at once with its outcome and type.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameAnalyticsSpy : MonoBehaviour
{

	#region enum referency const
	private enum EHittableType
	{
		/// <summary>
		/// Values run from 0 upward in steps of one.
		/// </summary>
		TROOPER = 0,
		RED_TROOPER,
		TANK,
		RED_TANK,
		CHICKEN,
		BUILDINGS,
		CRATE,
		/// <summary>
		/// OTHER sits at 42, apart from the other values, so new types can be added above it
		/// without changing its number.
		/// </summary>
		OTHER = 42
	}
	#endregion

	private SpiedEvent[] _spiedValues;
	private Dictionary<AbstractWeapon.EWeapon, int> _weaponToSpiedValuesIndex;
	private bool _registeredOnExitScene;
	/// <summary>
	/// Weapon entries in _spiedValues start at this index.
	/// </summary>
	private static readonly int _weaponFirstIndex = 0;

	// Ammo used per weapon is sent every kAmmoStep shots, deaths per kind every kDeathStep
	private const int kAmmoStep = 50;
	private const int kDeathStep = 10;
	/// <summary>
	/// Enum.GetValues returns the values sorted, so OTHER (42) comes last at position 7, after the
	/// seven values from 0. Death counters are found by this position, never by the enum value.
	/// </summary>
	private static readonly EHittableType[] s_hittableTypes = (EHittableType[])System.Enum.GetValues(typeof(EHittableType));

	private void OnDestroy() {
		AbstractWeapon.weaponUsedAmmo -= OnWeaponUseAmmo;
		Hittable.onAnyHittableDied -= OnHittableDied;
		WaveManager.MissionHasFinishedEvent -= SendResultsToAnalytics;
		if (_registeredOnExitScene) {
			InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
			_registeredOnExitScene = false;
		}
	}
	
	void Start() {
		// E_NONE's numeric value is used as the weapon count, so every weapon valued below it gets
		// a counter and E_NONE itself gets none.
		int weaponCount = (int)AbstractWeapon.EWeapon.E_NONE;
		// With weaponCount N, the layout is N ammo counters at 0 to N-1, then eight death
		// counters, so OTHER's counter sits at N+7.
		_spiedValues = new SpiedEvent[_weaponFirstIndex + weaponCount + s_hittableTypes.Length];
		_weaponToSpiedValuesIndex = new Dictionary<AbstractWeapon.EWeapon, int>();
		for (int i = 0; i < weaponCount; i++) {
			AbstractWeapon.EWeapon weapon = (AbstractWeapon.EWeapon)i;
			_weaponToSpiedValuesIndex[weapon] = _weaponFirstIndex + i;
			_spiedValues[_weaponFirstIndex + i] = new SpiedEvent("AmmoUsed_" + weapon, kAmmoStep);
		}
		for (int i = 0; i < s_hittableTypes.Length; i++) {
			_spiedValues[_weaponFirstIndex + weaponCount + i] = new SpiedEvent("Died_" + s_hittableTypes[i], kDeathStep);
		}
		AbstractWeapon.weaponUsedAmmo += OnWeaponUseAmmo;
		Hittable.onAnyHittableDied += OnHittableDied;
		WaveManager.MissionHasFinishedEvent += SendResultsToAnalytics;
		InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
		_registeredOnExitScene = true;
	}

	private void OnStartExitScene() {
		foreach (SpiedEvent spiedEvent in _spiedValues) {
			spiedEvent.SendToAnalyticsAndSaveRemainder();
		}
		// Reuses OnDestroy to drop every subscription; the flag keeps the exit handler from being
		// removed again when the object is later destroyed.
		OnDestroy();
	}

	private void OnWeaponUseAmmo(AbstractWeapon.EWeapon eWeapon) {
		int index;
		// Weapons without a counter, such as E_NONE, are ignored.
		if (_weaponToSpiedValuesIndex.TryGetValue(eWeapon, out index)) {
			_spiedValues[index].IncrementValue();
		}
	}

	private void OnHittableDied(Hittable hittable) {
		// Characters of any other type, and hittables that match none of the cases, count as
		// OTHER.
		EHittableType type = EHittableType.OTHER;
		Character character = hittable as Character;
		if (character != null) {
			switch (character.characterType) {
				case Character.ECharacterType.E_CHAR_TYPE_TROOPER: type = EHittableType.TROOPER; break;
				case Character.ECharacterType.E_CHAR_TYPE_RED_TROOPER: type = EHittableType.RED_TROOPER; break;
				case Character.ECharacterType.E_CHAR_TYPE_TANK: type = EHittableType.TANK; break;
				case Character.ECharacterType.E_CHAR_TYPE_RED_TANK: type = EHittableType.RED_TANK; break;
			}
		} else if (hittable is CocotteController) {
			type = EHittableType.CHICKEN;
		} else if (hittable is HittableDestructible) {
			type = EHittableType.BUILDINGS;
		}
		// The position in s_hittableTypes, not the enum value, picks the counter: TANK is position
		// 2, so with 8 weapon counters it bumps entry 10.
		_spiedValues[_weaponFirstIndex + (int)AbstractWeapon.EWeapon.E_NONE + System.Array.IndexOf(s_hittableTypes, type)].IncrementValue();
	}
	
	private void SendResultsToAnalytics(bool victory, WaveManager.MissionDescription desc) {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["victory"] = victory.ToString();
		parameters["mission"] = desc.missionType.ToString();
		Valbezo.Analytics.Instance.LogEvent("MissionResult", parameters);
	}

	/// <summary>
	/// A counter saved under its own entry names. The total and the remainder not yet sent to
	/// analytics are stored separately.
	/// </summary>
	private class SpiedEvent {
		private string _saveEntryNameForTotal;
		private int _currentTotalNumber;
		private string _saveEntryNameForAnalyticsRemainder;
		private int _currentAnalyticsRemainder;
		private bool _sendToAnalytics;
		private string _analyticsEventName;
		private int _analyticsSendindStep;

		public SpiedEvent(string eventName) {
			_analyticsEventName = eventName;
			_saveEntryNameForTotal = "Spy_" + eventName + "_Total";
			_saveEntryNameForAnalyticsRemainder = "Spy_" + eventName + "_Remainder";
			// Totals and unsent remainders resume from earlier sessions; both start at 0 when
			// nothing is stored.
			_currentTotalNumber = PlayerPrefs.GetInt(_saveEntryNameForTotal, 0);
			_currentAnalyticsRemainder = PlayerPrefs.GetInt(_saveEntryNameForAnalyticsRemainder, 0);
		}

		public SpiedEvent(string eventName, int analyticsSendindStep) : this(eventName) {
			_sendToAnalytics = true;
			_analyticsSendindStep = analyticsSendindStep;
		}

		// One event per whole step reached; what is left waits for the next time
		public void SendToAnalyticsAndSaveRemainder() {
			if (_sendToAnalytics) {
				// With a step of 50 and a remainder of 120, two events go out, each carrying count
				// 50 and the running total, and 20 is saved for next time. The total itself is
				// never reduced.
				for (; _currentAnalyticsRemainder >= _analyticsSendindStep; _currentAnalyticsRemainder -= _analyticsSendindStep) {
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters["count"] = _analyticsSendindStep.ToString();
					parameters["total"] = _currentTotalNumber.ToString();
					Valbezo.Analytics.Instance.LogEvent(_analyticsEventName, parameters);
				}
			}
			PlayerPrefs.SetInt(_saveEntryNameForTotal, _currentTotalNumber);
			PlayerPrefs.SetInt(_saveEntryNameForAnalyticsRemainder, _currentAnalyticsRemainder);
			PlayerPrefs.Save();
		}

		public void IncrementValue(int addition) {
			_currentTotalNumber += addition;
			_currentAnalyticsRemainder += addition;
		}

		public void IncrementValue() {
			IncrementValue(1);
		}
	}
}
