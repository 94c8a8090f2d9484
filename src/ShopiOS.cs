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
	
	static Dictionary<string, string> _PriceInfo = new Dictionary<string, string>();
	static Dictionary<string, System.Action<string>> _priceRequests = new Dictionary<string, System.Action<string>>();
	
	/// <summary>
	/// The native store sends "productId|price".
	/// </summary>
	public static void setPriceStringForProduct(string sProductInfo){
		string[] parts = sProductInfo.Split('|');
		_PriceInfo[parts[0]] = parts[1];
		System.Action<string> priceReceived;
		if(_priceRequests.TryGetValue(parts[0], out priceReceived)){
			_priceRequests.Remove(parts[0]);
			priceReceived(parts[1]);
		}
	}
	
	public override bool Initialize(){
		return ShopiOS_Initialize();
	}
	
	public override void Buy(string inAppName){
		ShopiOS_buyItem(inAppName);
	}
	
	public override void RestoreItems(){
		ShopiOS_restoreItem();
	}
	
	public override void GetLocalizedPrice(string inAppName, System.Action<string> priceReceived){
		string price;
		if(_PriceInfo.TryGetValue(inAppName, out price)){
			priceReceived(price);
		}else{
			System.Action<string> waiting;
			_priceRequests.TryGetValue(inAppName, out waiting);
			_priceRequests[inAppName] = waiting + priceReceived;
		}
	}
}
