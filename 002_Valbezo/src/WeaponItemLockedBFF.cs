using UnityEngine;
using Valbezo;
/// <summary>
/// Overlay for a locked weapon row that shows the rank label and the remaining-rank number.
/// </summary>
public class WeaponItemLockedBFF : MonoBehaviour {

	#region references
	

	private UILabel _rankLabel;

	/// <summary>
	/// The remaining rank number label.
	/// </summary>
	
	private UILabel _remainingRankNumberLabel;
	
	#endregion
	
	#region Init

	public void Init() {

	}

	public void SetShopItem(ShopItem weaponShopItem) {

	}
	
	
	
	
	#endregion
}
