/*
 * MonoBehaviour that initializes the native iOS store plugin in Awake and holds string-argument
 * handlers for purchase, restore and price results.
 */
using UnityEngine;
using Valbezo;

public class ShopManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Awake runs before any Start, so the plugin is ready before other components' Start
		// methods execute.
		// The iOS driver, made by the facade on that platform only, initializes the plugin.
		PrivateShopInternalFacade.activateAccessor();
	}
	
	/// <summary>
	/// The native store sends "inAppName|result", the result as an EPurchaseResult number.
	/// </summary>
	void OnPurchaseCompleted(string sParameters){
		string[] parts = sParameters.Split('|');
		PrivateShopInternalFacade.Instance.OnPurchaseCompleted(parts[0], int.Parse(parts[1]));
	}
	
	void OnRestoreFinished(string finishOk){
		CoinsPopupManager.DisplayShopResultPopup(finishOk == "1" || finishOk == "true" ? PrivateShopInternalFacade.EPurchaseResult.SUCCESS : PrivateShopInternalFacade.EPurchaseResult.FAILED);
	}
	
	void setPriceStringForProduct(string sProductInfo){
		ShopiOS.setPriceStringForProduct(sProductInfo);
	}
}
