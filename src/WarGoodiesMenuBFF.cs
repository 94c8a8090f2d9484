/*
 * War goodies menu. When it is enabled, and when onSwitchMiddle is called, it reinitialises every
 * WarGoodiesPageBFF beneath it, inactive ones included; onSwitchMiddle also sends an analytics
 * view.
 */
using UnityEngine;

public class WarGoodiesMenuBFF : MonoBehaviour {
	
	#region Singleton
	
	private static WarGoodiesMenuBFF _instance = null;
	
	#endregion
	
	#region Unity Callback
	
	void Awake() {
		_instance = this;
	}
	
	#region UIMiddleNavigationControllerBFF
	void onSwitchMiddle() {
		Refresh();
		Valbezo.Analytics.Instance.SendView("menu/warGoodiesMenu");
	}
	
	#endregion
	
	
	void OnEnable() {
		Refresh();
	}
	
	void OnDisable() {

	}
	#endregion
	
	
	public void Refresh() {
		foreach (WarGoodiesPageBFF page in GetComponentsInChildren<WarGoodiesPageBFF>(true)) {
			page.Init();
		}
	}
}
