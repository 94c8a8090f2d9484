using UnityEngine;

public class WeaponItemStarButtonBFF : MonoBehaviour {

	#region References
	
	private UISprite[] _starUpgradeArray;
	private UISprite[] _emptyStarUpgradeArray;
	
	#endregion
	
	#region init
	public void Init() {

	}
	
	#region Refresh
	
	/// <summary>
	/// Shows the given upgrade level as stars on the row.
	/// </summary>
	public void SetWeaponLevel(int level) {
		
	}
	
	#endregion
	

	
	#endregion
}
