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
	public override void ShowPopup(object[] args) {

		base.ShowPopup(args);

	}
	#endregion
	#region Button Calback

	private void OnClickOk() {
		
	}

   #endregion
	public override void OnBackActionCalled() {

		base.OnBackActionCalled();//pop is removed automatically
		
	}
}
