/*
 * ShopDriver for iOS. It declares three native functions, to initialize, buy an in-app by name and
 * restore purchases, plus a static price-string dictionary shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Runtime.InteropServices;


public class ShopiOS : Valbezo.ShopDriver{
	
	/// <summary>
	/// "__Internal" tells Mono to resolve the symbol from the app binary itself, as on iOS where
	/// plugins are linked statically.
	/// </summary>
	[DllImport("__Internal",EntryPoint="ShopiOS_Initialize")]
	public static extern bool ShopiOS_Initialize();
	
	[DllImport("__Internal",EntryPoint="ShopiOS_buyItem")]
	public static extern bool ShopiOS_buyItem(string inAppName);
	
	[DllImport("__Internal",EntryPoint="ShopiOS_restoreItem")]
	public static extern bool ShopiOS_restoreItem();
	
	static Dictionary<string, string> _PriceInfo;
	public static void setPriceStringForProduct(string sProductId){
	}
	
	public void RestoreItems(){
	}
	
	public override void GetLocalizedPrice(string inAppName, System.Action<string> priceReceived){
		throw new System.NotImplementedException();
	}
}
