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

	private void OnDestroy() {
	}
	
	void Start() {
	}

	private void OnStartExitScene() {
	}

	private void OnWeaponUseAmmo(AbstractWeapon.EWeapon eWeapon) {
	}

	private void OnHittableDied(Hittable obj) {
	}
	
	private void SendResultsToAnalytics(bool victory, WaveManager.MissionDescription desc) {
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
		}

		public SpiedEvent(string eventName, int analyticsSendindStep) {
		}

		public void SendToAnalyticsAndSaveRemainder() {
		}

		public void IncrementValue(int addition) {
		}

		public void IncrementValue() {
		}
	}
}
