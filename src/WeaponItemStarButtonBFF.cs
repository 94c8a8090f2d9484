/*
 * Upgrade stars of a weapon row: Init sorts the child sprites into filled stars and "Empty" ones,
 * and SetWeaponLevel lights as many filled stars as the level, with empty stars after them.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponItemStarButtonBFF : MonoBehaviour {

	#region References
	
	private UISprite[] _starUpgradeArray;
	private UISprite[] _emptyStarUpgradeArray;
	
	#endregion
	
	#region init
	public void Init() {
		List<UISprite> stars = new List<UISprite>();
		List<UISprite> emptyStars = new List<UISprite>();
		foreach (UISprite star in GetComponentsInChildren<UISprite>(true)) {
			(star.name.StartsWith("Empty") ? emptyStars : stars).Add(star);
		}
		_starUpgradeArray = stars.ToArray();
		_emptyStarUpgradeArray = emptyStars.ToArray();
	}
	
	#region Refresh
	
	/// <summary>
	/// Shows the given upgrade level as stars on the row.
	/// </summary>
	public void SetWeaponLevel(int level) {
		for (int i = 0; i < _starUpgradeArray.Length; i++) {
			_starUpgradeArray[i].enabled = i < level;
			// Level 2 on three stars shows filled stars 0 and 1 and empty star 2.
			_emptyStarUpgradeArray[i].enabled = i >= level;
		}
	}
	
	#endregion
	

	
	#endregion
}
