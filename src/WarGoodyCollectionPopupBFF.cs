using UnityEngine;
using System;
using MatchmakingProtocol;
/// <summary>
/// Popup for one war goody collection. The back action defers to the base popup.
/// </summary>
public class WarGoodyCollectionPopupBFF : AbstractValbezoPopup {
	
	#region variables
	private GameObject _target;

	private string _targetFunctionName;
	
	private bool _popupdisplayed;
	#endregion



	#region adding items in the Warboard

	/// <summary>
	/// Uses the same name ordering as WarGoodiesPageBFF, so both list items in the same order.
	/// </summary>
	static Comparison<WarGoodyMenuItemBFF> _itemNameComparison = delegate(WarGoodyMenuItemBFF a, WarGoodyMenuItemBFF b) {
			return a.gameObject.name.CompareTo(b.name); 
		};
	#endregion

	#region Base Method
	// args: collection index, index of the goody just earned, target (null: none to call back), method name
	public override void ShowPopup(object[] args) {

		base.ShowPopup(args);
		int collectionIndex = (int)args[0];
		int goodyIndex = (int)args[1];
		_target = (GameObject)args[2];
		_targetFunctionName = (string)args[3];

		WarGoodiesManager manager = (WarGoodiesManager)FindObjectOfType(typeof(WarGoodiesManager));
		int earned = manager.GetWarGoodyCollectionNumber(collectionIndex);
		WarGoodyMenuItemBFF[] itemArray = GetComponentsInChildren<WarGoodyMenuItemBFF>(true);
		Array.Sort(itemArray, _itemNameComparison);
		for (int i = 0; i < itemArray.Length; i++) {
			// an earned item shows its picture over the locked background; the new one is lit
			itemArray[i].GetComponentInChildren<UISprite>(true).gameObject.SetActive(i >= earned);
			itemArray[i].GetComponentInChildren<UILabel>(true).gameObject.SetActive(i == goodyIndex);
		}
		_popupdisplayed = true;
	}
	#endregion
	#region Button Calback

	// The OK closes the board as its back does
	private void OnClickOk() {
		OnBackActionCalled();
	}

   #endregion
	public override void OnBackActionCalled() {

		_popupdisplayed = false;
		base.OnBackActionCalled();//pop is removed automatically
		if (_target != null) {
			_target.SendMessage(_targetFunctionName);
		}
		
	}
}
