/*
 * One page of the war goodies board. Init first locks every item, then unlocks as many items, in
 * name order, as the player owns in this page's collection, by showing each one's rank label and
 * hiding its locked background. For example, 3 owned unlocks the first three items.
 */
using UnityEngine;
using System;

public class WarGoodiesPageBFF : MonoBehaviour {
	[SerializeField]
	int collectionNumber;

	static Comparison<WarGoodyMenuItemBFF> _itemNameComparison = delegate(WarGoodyMenuItemBFF a, WarGoodyMenuItemBFF b) {
			// CompareTo is a culture-aware comparison, so a child named Item10 sorts before one
			// named Item2.
			return a.gameObject.name.CompareTo(b.name); 
		};
	public void Init() {
		WarGoodiesManager manager=(WarGoodiesManager)ValbezoGameObject.FindObjectOfTypeInScene(typeof(WarGoodiesManager));
		int numberWarGoody=-1;
		// Without a manager the count stays at -1, so every item stays locked.
		if(manager!=null)
			numberWarGoody=manager.GetWarGoodyCollectionNumber(collectionNumber);
		
		// Inactive items are not returned here.
		WarGoodyMenuItemBFF[] itemArray=GetComponentsInChildren<WarGoodyMenuItemBFF>();
		Array.Sort(itemArray, _itemNameComparison);
		
		int count = 0;
		foreach (WarGoodyMenuItemBFF item in itemArray) {
			UILabel achievementRank = item.GetComponentInChildren<UILabel>(true);
			// Locked until earned: no rank shown, the lock background on.
			achievementRank.enabled = false;
			item.GetComponentInChildren<UISprite>(true).enabled = true;
	  	}
		
		if(count<numberWarGoody)
		{
			count = 0;
			foreach(WarGoodyMenuItemBFF item in itemArray){
				UILabel achievementRank = item.GetComponentInChildren<UILabel>(true);
				UISprite lockedBackground=item.GetComponentInChildren<UISprite>(true);
				if (count < numberWarGoody) {
					achievementRank.enabled = true;
					lockedBackground.enabled = false;
					count++;
				}
			}
		}
	}
	
	
}
