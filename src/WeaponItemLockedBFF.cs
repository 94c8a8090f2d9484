/*
 * Label for a weapon still locked by rank: it shows the name of the rank the weapon's shop entry
 * needs and how many ranks the player has left to gain.
 */
using UnityEngine;
using Valbezo;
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
		// The labels are found by child name, so Init must run before SetShopItem.
		_rankLabel = Utils.FindInChildren<UILabel>(this, "RankLabel");
		_remainingRankNumberLabel = Utils.FindInChildren<UILabel>(this, "RemainingRankNumberLabel");
	}

	public void SetShopItem(ShopItem weaponShopItem) {
		int rank = RankNeeded(weaponShopItem);
		_rankLabel.text = Localization.Get(StaticGameData.levels[rank].levelKeyLoc);
		// Ranks still to gain: for example, rank 3 needed at LevelIndex 1 shows 2.
		_remainingRankNumberLabel.text = (rank - ScoreManager.LevelIndex).ToString();
	}
	
	
	
	
	/// <summary>
	/// The rank whose experience the entry's gameplay dependency asks for (0 without one).
	/// </summary>
	public static int RankNeeded(ShopEntry entry) {
		foreach (Dependency dependency in entry.Dependencies) {
			GameplayDependency gameplay = dependency as GameplayDependency;
			// Only the first dependency on TotalXp counts; its compare value is the experience it
			// asks for.
			if (gameplay != null && gameplay.SaveKey == "TotalXp") {
				return ScoreManager.GetLevelInfo(gameplay.IntCompareValue).levelIndex;
			}
		}
		return 0;
	}
	#endregion
}
