using UnityEngine;

/// <summary>
/// Menu screen for the war goody collections. Other screens update it through Refresh.
/// </summary>
public class WarGoodiesMenuBFF : MonoBehaviour {
	
	#region Singleton
	
	private static WarGoodiesMenuBFF _instance = null;
	
	#endregion
	
	#region Unity Callback
	
	void Awake() {

	}
	
	#region UIMiddleNavigationControllerBFF
	void onSwitchMiddle() {
		
	}
	
	#endregion
	
	
	void OnEnable() {

	}
	
	void OnDisable() {

	}
	#endregion
	
	
	public void Refresh() {
		
	}
}
