/*
 * Models the in-game store: every sellable thing is a ShopEntry of one of three kinds, an item, a
 * pack or an in-app purchase, told apart by EShopEntryType. Packs and in-apps hold a ShopItemList
 * of ShopItemInfoWithinPack lines, each naming an item and a quantity. Promotions come in two
 * branches: a PricePromo attaches to items and packs, and a QuantityPromo attaches to any entry.
 * Both use a PromoPeriod to say when they apply. The Shop singleton keeps every entry in one
 * name-keyed dictionary, plus one set per kind, and parses items, in-apps, packs and promos from
 * XMLElement nodes. PrivateShopInternalFacade sits on a ShopDriver and reports each purchase
 * outcome as an in-app name paired with an EPurchaseResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Text.RegularExpressions;

using Valbezo.Utils;



namespace Valbezo
{
	/// <summary>
	/// One line of a pack or in-app: the item's name, how many units it gives, and three flags for
	/// pricing and dependency handling.
	/// </summary>
	public class ShopItemInfoWithinPack{
		string _itemName;
		int _quantity;
		bool _reducePriceIfAlreadyBought;
		bool _takePromoIntoAccount;
		bool _ignoreGameplayDependencies;
		
		public ShopItemInfoWithinPack(string itemName,int quantity,bool reducePriceIfAlreadyBought,bool takePromoIntoAccount,bool ignoreGameplayDependencies){
		}
		
		/// <summary>
		/// Copy constructor, so a line can be duplicated from another ShopItemInfoWithinPack.
		/// </summary>
		public ShopItemInfoWithinPack(ShopItemInfoWithinPack copy){
		}
		
	}
	
	/// <summary>
	/// Read-only indexed sequence of pack lines. The params constructor accepts any number of
	/// infos, including none.
	/// </summary>
	public class ShopItemList:IEnumerable<ShopItemInfoWithinPack>{
		List<ShopItemInfoWithinPack> _list;
		public ShopItemList(params ShopItemInfoWithinPack[] infos){
		}
		
		/// <summary>
		/// Returns _list[i] directly. Like any List indexer, it throws ArgumentOutOfRangeException
		/// when i is negative or not below the count, so a list of 3 accepts only 0, 1 and 2.
		/// </summary>
		public ShopItemInfoWithinPack this[int i]{
			get{
				return _list[i];
			}
		}
		
		public IEnumerator<ShopItemInfoWithinPack> GetEnumerator(){
			return _list.GetEnumerator();
		}
		
		IEnumerator IEnumerable.GetEnumerator(){
			return GetEnumerator();
		}
	}
	
	/// <summary>
	/// Has no access modifier, so it is internal to the assembly. It carries the ShopItemList
	/// needed by IShopEntryMadeOfShopItems.
	/// </summary>
	class BaseShopEntryMadeOfShopItems:IShopEntryMadeOfShopItems{
		ShopItemList _items;
		public BaseShopEntryMadeOfShopItems(){
		}
		
		public ShopItemList Items{
			get{
				return _items;
			}
		}
	}
	
	/// <summary>
	/// Describes when a promotion is active. The regex pattern strings and the compiled
	/// _dateExpression are static, so all PromoPeriod instances share one parser.
	/// </summary>
	public class PromoPeriod {
		static string _sDayOfMonthRegex;
		static string _sMonthOfYearRegex;
		static string _sRecurringRegex;
		static string _sStartDayRegex;
		static string _sEndDayRegex;
		static string _sDayOfWeekRegex = null;
		static Regex _dateExpression;
		/// <summary>
		/// Selects which fields are meaningful. A weekly recurrence uses _recurringDayOfWeek, a
		/// monthly one uses _recurringDayOfMonth, and a yearly one adds _recurringMonthOfYear. The
		/// single-day and period kinds use _startDate and _endDate.
		/// </summary>
		enum EPromoPeriodType{
			E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_WEEK,
			E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_MONTH,
			E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_YEAR,
			E_PROMO_PERIOD_TYPE_DAY,
			E_PROMO_PERIOD_TYPE_PERIOD
		}
		
		EPromoPeriodType _ePromoPeriodType;
		
		DayOfWeek _recurringDayOfWeek;
		int _recurringDayOfMonth;//between 1 and 30
		int _recurringMonthOfYear;//between 1 and 12
		
		DateTime _startDate;
		DateTime _endDate;
		
		/// <summary>
		/// Private, so only code inside PromoPeriod can create instances.
		/// </summary>
		PromoPeriod(){
			
		}
	
	}
	
	/// <summary>
	/// Base of every promotion: the entries it targets, its activation period, and its type and
	/// date still as raw strings.
	/// </summary>
	public abstract class AbstractPromo{
		List<ShopEntry> _items;
		PromoPeriod _activationPeriod;
		string _unparsedType;
		string _unparsedDate;
		/// <summary>
		/// Maps a base value, such as a price or a quantity, to the value after the promotion. Each
		/// concrete promo supplies the formula.
		/// </summary>
		public abstract int ApplyPromo(int baseValue);
		public abstract void SetPromo(ShopEntry item);
		public AbstractPromo(PromoPeriod activationPeriod){}
		
		#region Private	methods
		/// <summary>
		/// Static, so one compiled pattern serves every promo.
		/// </summary>
		static Regex _promoTypeExpression = null;
		/// <summary>
		/// Takes all target names in one unparsed string rather than as a list.
		/// </summary>
		void AddItems(string unparsedItemNames){	}
		#endregion
	}
	
	/// <summary>
	/// Implements SetPromo but leaves ApplyPromo abstract. Matches the Promo setters on ShopItem
	/// and ShopPack.
	/// </summary>
	public abstract class PricePromo:AbstractPromo{
		protected PricePromo(PromoPeriod activationPeriod):base(activationPeriod){}
		public override void SetPromo(ShopEntry item){}
	}
	
	/// <summary>
	/// Implements SetPromo but leaves ApplyPromo abstract. Matches the QuantityPromo setter every
	/// ShopEntry has.
	/// </summary>
	public abstract class QuantityPromo:AbstractPromo{
		protected QuantityPromo(PromoPeriod activationPeriod):base(activationPeriod){}
		public override void SetPromo(ShopEntry item){ }
	}


	/// <summary>
	/// The private constructor and static _instance allow only one Shop, created from inside the
	/// class.
	/// </summary>
	public class Shop {
		static Shop _instance = null;
		string _moneyName;

		
		/// <summary>
		/// Keyed by string. The three typed sets below hold the same entries split by kind, so the
		/// dictionary and the sets must be kept in step.
		/// </summary>
		Dictionary<string, ShopEntry> _shopEntries;
		HashSet<ShopItem> _shopItems;
		HashSet<ShopPack> _shopPacks;
		HashSet<ShopInApp> _shopInApps;
		List<AbstractPromo> _shopPromos;
		
		bool _hasBeenInitialized;
		
		/// <summary>
		/// Static, so listeners can subscribe before any Shop exists. The money event below is per
		/// instance and passes the new amount as an int.
		/// </summary>
		public static event Action shopHasBeenReinitialized;
		Shop (){
			_versionedFileManager = new VersionedFileManager(LoadShopXml, ShopXmlDownloaded, ServerUrl, "Shop", "xml");
		}
		
		/// <summary>
		/// Folder URL where the server keeps Shop.xml and Shop.version (a setting: this machine by default).
		/// </summary>
		public static string ServerUrl = "http://127.0.0.1:8080/";
		
		public event Action<int> moneyHasChangedEvent;
		/// <summary>
		/// Takes the money entry and the new amount. Only the amount appears in the event's
		/// Action&lt;int&gt; signature.
		/// </summary>
		void RaiseMoneyHasChangedEvent(ShopEntry moneyItem,int newMoney){}

		#region Promos/XML
		public void RefreshPromos () {	}
		
		VersionedFileManager _versionedFileManager;
		
		/// <summary>
		/// Parses the shop XML text; false when it is not a valid shop.
		/// </summary>
		bool LoadShopXml(string xmlText){
			throw new NotImplementedException();
		}
		
		bool ShopXmlDownloaded(){
			if(shopHasBeenReinitialized != null){
				shopHasBeenReinitialized();
			}
			return true;
		}

		void ApplyCurrentPromos () {	}

		/// <summary>
		/// Each Parse method takes its own XMLElement section, one per kind of store data.
		/// </summary>
		void ParseItems (XMLElement itemsElement) {	}
		void ParseInApps (XMLElement inAppsElement) {	}
		void ParsePacks (XMLElement packsElement) {	}
		void ParsePromos (XMLElement promosElement) {	}
		void LoadDependencies (XMLElement shopBuyableWithMoneyElement, ShopEntry shopEntry) {	}
		void LoadTags (XMLElement rootElement, ShopEntry shopElement) {	}
		void AddToTheShop(ShopEntry newShopElement){ }
		
	
		void LoadAdditionalLocalization(XMLElement rootElement){
	
		}
		
		void RefreshAdditionalLanguage(){
		}

		void CheckInit(){
			if(!_hasBeenInitialized){
				_hasBeenInitialized = true;
				_versionedFileManager.RefreshFileAndCheckForDownload();
			}
		}
		#endregion
		
		/// <summary>
		/// One overload restores every non-consumable; the other restores only the named in-app.
		/// </summary>
		public void RestoreNonConsumable(){ }
		public void RestoreNonConsumable(string inAppName){ }
		
		#region Statics
		public static Shop Instance{
			get{
				if(_instance == null){
					_instance = new Shop();
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Every entry of the shop, by name.
		/// </summary>
		public static Dictionary<string, ShopEntry> kShopData{
			get{
				return Instance._shopEntries;
			}
		}
		
		/// <summary>
		/// The item that removes the ads.
		/// </summary>
		public static ShopItem kPurchasableAds{
			get{
				if(_purchasableAds == null){
					_purchasableAds = new ShopItem("PurchasableAds");
				}
				return _purchasableAds;
			}
		}
		static ShopItem _purchasableAds;
		
		public static ShopInApp kCoins9750{
			get{
				if(_coins9750 == null){
					_coins9750 = new ShopInApp("Coins9750");
				}
				return _coins9750;
			}
		}
		static ShopInApp _coins9750;
		
		public static ShopInApp kIap4From1usd{
			get{
				throw new NotImplementedException();
			}
		}
		
		/// <summary>
		/// Raised when an equipped weapon item changes, with the item and its new owned count.
		/// </summary>
		public static event Action<ShopEntry, int> equippedItemHadChanged;
		#endregion
	}

	/// <summary>
	/// Sits between the store logic and a ShopDriver, such as ShopiOS. The private constructor and
	/// static _instance make it a single instance.
	/// </summary>
	public class PrivateShopInternalFacade{
		ShopDriver _driver;
		/// <summary>
		/// Every purchase ends in exactly one of these outcomes, which the PurchaseCompleted event
		/// delivers with the in-app name.
		/// </summary>
		public enum EPurchaseResult{
			SUCCESS,
			CANCEL,
			INVALID_ITEM,
			ALREADY_BOUGHT,
			FAILED
		}
		public event Action<string, EPurchaseResult> PurchaseCompleted;
		
		static PrivateShopInternalFacade _instance = null;
		private PrivateShopInternalFacade (){
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer){
				_driver = new ShopiOS();
			}else{
				_driver = new EditorTestShop();
			}
		}
		
		public void GetLocalizedPrice(string inAppName, Action<string> priceReceived){
			_driver.GetLocalizedPrice(inAppName, priceReceived);
		}
		
		bool _enabled;
		bool _buying;
		
		/// <summary>
		/// Receives the result as a plain int, whereas PurchaseCompleted and ShopInApp's handler
		/// use EPurchaseResult.
		/// </summary>
		public void OnPurchaseCompleted(string inAppName, int iResult){}
		
		/// <summary>
		/// Has a private setter, so only this class changes the money it reports.
		/// </summary>
		public int CurrentMoney {private set;get;}
		
		#region Debug console
		/// <summary>
		/// Receipt of the debug purchase of 60 coins.
		/// </summary>
		public const string kReceiptDebug60Coins = "Debug60Coins";
		
		public static PrivateShopInternalFacade Instance{
			get{
				activateAccessor();
				return _instance;
			}
		}
		
		/// <summary>
		/// Creates the facade if it does not exist yet.
		/// </summary>
		public static void activateAccessor(){
			if(_instance == null){
				_instance = new PrivateShopInternalFacade();
			}
		}
		
		public void Buy(string inAppName){
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Grants what the purchased in-app gives.
		/// </summary>
		public static void itemPurchaseCompleted(string inAppName){
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Hands a purchase receipt to the shop, as the store would.
		/// </summary>
		public static void setReceipt(string receipt){
			throw new NotImplementedException();
		}
		#endregion
	}

	
	/// <summary>
	/// Common base for items, packs and in-apps: a name, a kind, dependencies, tags and an optional
	/// quantity promo.
	/// </summary>
	public abstract class ShopEntry{
		public enum EShopEntryType{
			E_SHOP_ELEMENT_TYPE_IN_APP,
			E_SHOP_ELEMENT_TYPE_ITEM,
			E_SHOP_ELEMENT_TYPE_PACK
		}
		EShopEntryType _shopEntryType;
		string _name;
		protected List<Dependency> _dependencyList;
		Dictionary<string, string>  _Tags;
		QuantityPromo _quantityPromo;
	
		/// <summary>
		/// Internal, so only code in the same assembly can read or replace it.
		/// </summary>
		internal Action<ShopItem, int> registeredOnOwnedCount;
		
		/// <summary>
		/// Each subclass decides where owned-count handlers live. ShopItem keeps them in its own
		/// field-like event, while ShopPack and ShopInApp supply custom accessors.
		/// </summary>
		protected abstract event Action<ShopItem, int> OwnedCountHasChangedInternal;
		
		/// <summary>
		/// Public face of the owned-count notice. Its custom add and remove accessors stand in
		/// front of the protected abstract event.
		/// </summary>
		public event Action<ShopItem, int> OwnedCountHasChanged{
			 add{
				OwnedCountHasChangedInternal += value;
			 }
			 remove{	
				OwnedCountHasChangedInternal -= value;
			 }
		}
		
		
		public ShopEntry (string name, EShopEntryType eType){
			_name = name;
			_shopEntryType = eType;
		}
		
		public enum EnumShopEntryState{
			eNotPurchased,
			ePurchasedAndApplied
		}
		
		/// <summary>
		/// Name of the atlas holding the entries' icons.
		/// </summary>
		public static string IconAtlasName = "ShopIcons";
		
		public string Id{
			get{
				return _name;
			}
		}
		
		public EnumShopEntryState State{
			get{
				throw new NotImplementedException();
			}
		}
		
		public void AddDependency(Dependency dependency){
		
		}
		
		public void CheckDependenciesIntegrity(){
			
		}
		
		public QuantityPromo QuantityPromo {
			set{
			}
		}
		
		/// <summary>
		/// Returns a bool, so callers learn from the return value whether the purchase went
		/// through.
		/// </summary>
		public abstract bool Buy();
		
		public abstract bool NonConsumableAndOwned {get;}
	}

	/// <summary>
	/// A single item bought with virtual money: its base price, an optional price promo, and flags
	/// for consumable, buyable and money.
	/// </summary>
	public class ShopItem:ShopEntry,IShopEntryBuyableWithVirtualMoney{
		bool _consumable;
		bool _buyable;
		int _basePrice;
		PricePromo _promo;
		bool _isMoney;
	
		protected override event Action<ShopItem, int> OwnedCountHasChangedInternal;
		
		public ShopItem(string name):base(name, EShopEntryType.E_SHOP_ELEMENT_TYPE_ITEM){
		}
		
		public override bool Buy(){
			throw new NotImplementedException();
		}
		
		public override bool NonConsumableAndOwned{
			get{
				throw new NotImplementedException();
			}
		}
		
		public PricePromo Promo {
			set{
			}
		}
		
		
		/// <summary>
		/// Has a private setter, so code outside the class changes the count through SetOwnedCount.
		/// </summary>
		public int OwnedCount { private set;get;}
		
		public void SetOwnedCount(int quantity){
			OwnedCount = quantity;
			if(OwnedCountHasChangedInternal != null){
				OwnedCountHasChangedInternal(this, quantity);
			}
		}
		/// <summary>
		/// Takes a quantity, a promo flag and a VirtualShopSave to record the change in.
		/// </summary>
		public void VirtuallyGive(int quantity,bool takePromoIntoAccount,VirtualShopSave virtualSave){

		}
	}

	/// <summary>
	/// A bundle of items bought with virtual money. _basePriceRatio is a float, so the ratio can be
	/// fractional.
	/// </summary>
	public class ShopPack:ShopEntry,IShopEntryBuyableWithVirtualMoney,IShopEntryMadeOfShopItems{
		ShopItemList _items;
		float _basePriceRatio;
		PricePromo _promo;
	
		protected override event Action<ShopItem, int> OwnedCountHasChangedInternal {
			add{
			}
			remove{
			}
		}
		
		/// <summary>
		/// Has only a setter: assigning stores the promo in _promo, and nothing outside can read it
		/// back through this property.
		/// </summary>
		public PricePromo Promo{
			set{
				_promo = value;
			}
		}
		
		public ShopPack(string name):base(name, EShopEntryType.E_SHOP_ELEMENT_TYPE_PACK){
		}
		
		public ShopItemList Items{
			get{
				return _items;
			}
		}
		
		public override bool Buy(){
			throw new NotImplementedException();
		}
		
		public override bool NonConsumableAndOwned{
			get{
				throw new NotImplementedException();
			}
		}
	}
	
	/// <summary>
	/// An app-store purchase that grants the listed items.
	/// </summary>
	public class ShopInApp:ShopEntry,IShopEntryMadeOfShopItems{
		ShopItemList _items;
	
		protected override event Action<ShopItem, int> OwnedCountHasChangedInternal {
			add{
			}
			remove{
			}
		}
		
		public event Action<ShopInApp, PrivateShopInternalFacade.EPurchaseResult> PurchaseCompleteEvent;
	
		/// <summary>
		/// Its signature matches PrivateShopInternalFacade.PurchaseCompleted, so it can be
		/// subscribed to that event directly.
		/// </summary>
		void OnPurchaseCompleted(string inAppName, PrivateShopInternalFacade.EPurchaseResult result){}
		
		public ShopInApp(string name):base(name, EShopEntryType.E_SHOP_ELEMENT_TYPE_IN_APP){
		}
		
		public ShopItemList Items{
			get{
				return _items;
			}
		}
		
		/// <summary>
		/// Dollars this in-app gives.
		/// </summary>
		public int GetAmount{
			get{
				throw new NotImplementedException();
			}
		}
		
		/// <summary>
		/// Calls back with the store's price text, at once when known, else when it arrives.
		/// </summary>
		public void LocalizedPrice(Action<string> priceReceived){
			PrivateShopInternalFacade.Instance.GetLocalizedPrice(Id, priceReceived);
		}
		
		/// <summary>
		/// Buys with real money through the store.
		/// </summary>
		public override bool Buy(){
			throw new NotImplementedException();
		}
		
		public override bool NonConsumableAndOwned{
			get{
				throw new NotImplementedException();
			}
		}
	}

}
