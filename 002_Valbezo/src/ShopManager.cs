/*
 * MonoBehaviour that initializes the native iOS store plugin in Awake and holds string-argument
 * handlers for purchase, restore and price results.
 */
using UnityEngine;
using Valbezo;
using static InGameScene;

public class ShopManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Awake runs before any Start, so the plugin is ready before other components' Start
		// methods execute.
		ShopiOS.ShopiOS_Initialize();
	}
	
	void OnPurchaseCompleted(string sParameters){
	}
	
	void OnRestoreFinished(string finishOk){
	
	}
	
	void setPriceStringForProduct(string sProductInfo){
	}
}
