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
			_itemName = itemName;
			_quantity = quantity;
			_reducePriceIfAlreadyBought = reducePriceIfAlreadyBought;
			_takePromoIntoAccount = takePromoIntoAccount;
			_ignoreGameplayDependencies = ignoreGameplayDependencies;
		}
		
		/// <summary>
		/// Copy constructor, so a line can be duplicated from another ShopItemInfoWithinPack.
		/// </summary>
		public ShopItemInfoWithinPack(ShopItemInfoWithinPack copy):this(copy._itemName, copy._quantity, copy._reducePriceIfAlreadyBought, copy._takePromoIntoAccount, copy._ignoreGameplayDependencies){
		}
		
		public ShopItem Item{
			get{
				return Shop.kShopData[_itemName] as ShopItem;
			}
		}
		
		public int Quantity{
			get{
				return _quantity;
			}
		}
		
		/// <summary>
		/// What this line adds to a pack's price: nothing for a non-consumable already owned when
		/// the line says so, else the item's price (promoted or not) for each unit.
		/// </summary>
		public int Price{
			get{
				if(AlreadyOwned){
					return 0;
				}
				return (_takePromoIntoAccount ? Item.Price : Item.BasePrice) * _quantity;
			}
		}
		
		/// <summary>
		/// Whether the item's dependencies hold once the lines before it are virtually given.
		/// </summary>
		public bool VirtuallyGive(VirtualShopSave virtualSave){
			if(!Item.DependenciesSatisfied(virtualSave, _ignoreGameplayDependencies)){
				return false;
			}
			Item.VirtuallyGive(_quantity, _takePromoIntoAccount, virtualSave);
			return true;
		}
		
		public void Give(){
			Item.Give(_quantity, _takePromoIntoAccount);
		}
		
		/// <summary>
		/// The line costs nothing because its item is already owned.
		/// </summary>
		public bool AlreadyOwned{
			get{
				return _reducePriceIfAlreadyBought && Item.NonConsumableAndOwned;
			}
		}
	}
	
	/// <summary>
	/// Read-only indexed sequence of pack lines. The params constructor accepts any number of
	/// infos, including none.
	/// </summary>
	public class ShopItemList:IEnumerable<ShopItemInfoWithinPack>{
		List<ShopItemInfoWithinPack> _list;
		public ShopItemList(params ShopItemInfoWithinPack[] infos){
			_list = new List<ShopItemInfoWithinPack>(infos);
		}
		
		public int Price{
			get{
				int price = 0;
				foreach(ShopItemInfoWithinPack info in _list){
					price += info.Price;
				}
				return price;
			}
		}
		
		/// <summary>
		/// Whether every line can be given, each checked after the ones before it.
		/// </summary>
		public bool DependenciesSatisfied(){
			VirtualShopSave virtualSave = new VirtualShopSave();
			foreach(ShopItemInfoWithinPack info in _list){
				if(!info.VirtuallyGive(virtualSave)){
					return false;
				}
			}
			return true;
		}
		
		public bool PartiallyOwned{
			get{
				return _list.Exists(info => info.AlreadyOwned);
			}
		}
		
		public bool NonConsumableAndOwned{
			get{
				foreach(ShopItemInfoWithinPack info in _list){
					if(!info.Item.NonConsumableAndOwned){
						return false;
					}
				}
				return true;
			}
		}
		
		public void Give(){
			foreach(ShopItemInfoWithinPack info in _list){
				info.Give();
			}
		}
		
		public void AddOwnedCountHandler(Action<ShopItem, int> handler){
			foreach(ShopItemInfoWithinPack info in _list){
				info.Item.OwnedCountHasChanged += handler;
			}
		}
		
		public void RemoveOwnedCountHandler(Action<ShopItem, int> handler){
			foreach(ShopItemInfoWithinPack info in _list){
				info.Item.OwnedCountHasChanged -= handler;
			}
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
		
		/// <summary>
		/// Reads "every monday", "every 15" (day of month), "every 25/12" (day/month),
		/// "2026-12-18" (one day) or "2026-12-01 to 2026-12-31"; null when the text is none of them.
		/// </summary>
		public static PromoPeriod Parse(string unparsedDate){
			if(_dateExpression == null){
				_sDayOfWeekRegex = "(?<dow>[a-z]+day)";
				_sDayOfMonthRegex = "(?<dom>\\d{1,2})";
				_sMonthOfYearRegex = "(?:/(?<moy>\\d{1,2}))?";
				_sRecurringRegex = "every (?:" + _sDayOfWeekRegex + "|" + _sDayOfMonthRegex + _sMonthOfYearRegex + ")";
				_sStartDayRegex = "(?<start>\\d{4}-\\d{2}-\\d{2})";
				_sEndDayRegex = "(?: to (?<end>\\d{4}-\\d{2}-\\d{2}))?";
				_dateExpression = new Regex("^(?:" + _sRecurringRegex + "|" + _sStartDayRegex + _sEndDayRegex + ")$", RegexOptions.IgnoreCase);
			}
			Match match = _dateExpression.Match(unparsedDate.Trim());
			if(!match.Success){
				return null;
			}
			PromoPeriod period = new PromoPeriod();
			if(match.Groups["dow"].Success){
				period._ePromoPeriodType = EPromoPeriodType.E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_WEEK;
				if(!Enum.TryParse(match.Groups["dow"].Value, true, out period._recurringDayOfWeek)){
					return null;
				}
			}else if(match.Groups["dom"].Success){
				period._recurringDayOfMonth = int.Parse(match.Groups["dom"].Value);
				period._ePromoPeriodType = EPromoPeriodType.E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_MONTH;
				if(match.Groups["moy"].Success){
					period._recurringMonthOfYear = int.Parse(match.Groups["moy"].Value);
					period._ePromoPeriodType = EPromoPeriodType.E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_YEAR;
				}
			}else{
				period._startDate = DateTime.Parse(match.Groups["start"].Value, System.Globalization.CultureInfo.InvariantCulture);
				period._endDate = period._startDate;
				period._ePromoPeriodType = EPromoPeriodType.E_PROMO_PERIOD_TYPE_DAY;
				if(match.Groups["end"].Success){
					period._endDate = DateTime.Parse(match.Groups["end"].Value, System.Globalization.CultureInfo.InvariantCulture);
					period._ePromoPeriodType = EPromoPeriodType.E_PROMO_PERIOD_TYPE_PERIOD;
				}
			}
			return period;
		}
		
		public bool IsActive(DateTime date){
			switch(_ePromoPeriodType){
			case EPromoPeriodType.E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_WEEK:
				return date.DayOfWeek == _recurringDayOfWeek;
			case EPromoPeriodType.E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_MONTH:
				return date.Day == _recurringDayOfMonth;
			case EPromoPeriodType.E_PROMO_PERIOD_TYPE_RECURRING_DAY_OF_YEAR:
				return date.Day == _recurringDayOfMonth && date.Month == _recurringMonthOfYear;
			default:
				return date.Date >= _startDate && date.Date <= _endDate;
			}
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
		public AbstractPromo(PromoPeriod activationPeriod){
			_activationPeriod = activationPeriod;
			_items = new List<ShopEntry>();
		}
		
		public List<ShopEntry> Items{
			get{
				return _items;
			}
		}
		
		public bool IsActive(DateTime date){
			return _activationPeriod.IsActive(date);
		}
		
		/// <summary>
		/// Builds a promo from its type ("percent 20": 20 % off the price; "times 2": twice the
		/// quantity), its date (see PromoPeriod.Parse) and its entries' names; null when the type or
		/// the date cannot be read.
		/// </summary>
		public static AbstractPromo Parse(string unparsedType, string unparsedDate, string unparsedItemNames){
			if(_promoTypeExpression == null){
				_promoTypeExpression = new Regex("^\\s*(?<kind>percent|times)\\s*(?<value>\\d+)\\s*$", RegexOptions.IgnoreCase);
			}
			Match match = _promoTypeExpression.Match(unparsedType);
			PromoPeriod period = PromoPeriod.Parse(unparsedDate);
			if(!match.Success || period == null){
				return null;
			}
			int value = int.Parse(match.Groups["value"].Value);
			AbstractPromo promo;
			if(match.Groups["kind"].Value.ToLowerInvariant() == "percent"){
				promo = new PercentPricePromo(period, value);
			}else{
				promo = new MultiplierQuantityPromo(period, value);
			}
			promo._unparsedType = unparsedType;
			promo._unparsedDate = unparsedDate;
			promo.AddItems(unparsedItemNames);
			return promo;
		}
		
		#region Private	methods
		/// <summary>
		/// Static, so one compiled pattern serves every promo.
		/// </summary>
		static Regex _promoTypeExpression = null;
		/// <summary>
		/// Takes all target names in one unparsed string rather than as a list.
		/// </summary>
		void AddItems(string unparsedItemNames){
			foreach(string itemName in unparsedItemNames.Split(new char[]{',', ';'}, StringSplitOptions.RemoveEmptyEntries)){
				ShopEntry entry;
				if(Shop.kShopData.TryGetValue(itemName.Trim(), out entry)){
					_items.Add(entry);
				}else{
					UnityEngine.Debug.LogWarning("Shop: promo on unknown entry " + itemName);
				}
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Implements SetPromo but leaves ApplyPromo abstract. Matches the Promo setters on ShopItem
	/// and ShopPack.
	/// </summary>
	public abstract class PricePromo:AbstractPromo{
		protected PricePromo(PromoPeriod activationPeriod):base(activationPeriod){}
		public override void SetPromo(ShopEntry item){
			(item as IShopEntryBuyableWithVirtualMoney).Promo = this;
		}
	}
	
	/// <summary>
	/// Implements SetPromo but leaves ApplyPromo abstract. Matches the QuantityPromo setter every
	/// ShopEntry has.
	/// </summary>
	public abstract class QuantityPromo:AbstractPromo{
		protected QuantityPromo(PromoPeriod activationPeriod):base(activationPeriod){}
		public override void SetPromo(ShopEntry item){
			item.QuantityPromo = this;
		}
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
		void RaiseMoneyHasChangedEvent(ShopEntry moneyItem,int newMoney){
			if(moneyHasChangedEvent != null){
				moneyHasChangedEvent(newMoney);
			}
		}
		
		internal ShopItem MoneyItem{
			get{
				return _shopEntries[_moneyName] as ShopItem;
			}
		}
		
		public int Money{
			get{
				return MoneyItem.OwnedCount;
			}
		}
		
		/// <summary>
		/// Adds (or, with a negative amount, takes away) dollars; the count is saved.
		/// </summary>
		public void AddMoney(int amount){
			MoneyItem.SetOwnedCount(Money + amount);
		}
		
		/// <summary>
		/// The promos active today.
		/// </summary>
		public List<AbstractPromo> ActivePromos{
			get{
				return _shopPromos.FindAll(promo => promo.IsActive(DateTime.Now));
			}
		}

		#region Promos/XML
		public void RefreshPromos () {
			foreach(ShopEntry entry in _shopEntries.Values){
				entry.QuantityPromo = null;
				if(entry is IShopEntryBuyableWithVirtualMoney){
					(entry as IShopEntryBuyableWithVirtualMoney).Promo = null;
				}
			}
			ApplyCurrentPromos();
		}
		
		VersionedFileManager _versionedFileManager;
		
		/// <summary>
		/// Parses the shop XML text; false when it is not a valid shop.
		/// </summary>
		bool LoadShopXml(string xmlText){
			XMLElement root;
			try{
				root = XMLElement.Parse(xmlText);
			}catch(System.Xml.XmlException exception){
				UnityEngine.Debug.LogWarning("Shop: not a shop file: " + exception.Message);
				return false;
			}
			if(root.Name != "shop"){
				return false;
			}
			Dictionary<string, ShopEntry> previousEntries = _shopEntries;
			_shopEntries = new Dictionary<string, ShopEntry>();
			_shopItems = new HashSet<ShopItem>();
			_shopPacks = new HashSet<ShopPack>();
			_shopInApps = new HashSet<ShopInApp>();
			_shopPromos = new List<AbstractPromo>();
			foreach(XMLElement element in root.GetChildren("items")){
				ParseItems(element);
			}
			foreach(XMLElement element in root.GetChildren("inapps")){
				ParseInApps(element);
			}
			foreach(XMLElement element in root.GetChildren("packs")){
				ParsePacks(element);
			}
			foreach(XMLElement element in root.GetChildren("promos")){
				ParsePromos(element);
			}
			foreach(ShopEntry entry in _shopEntries.Values){
				entry.CheckDependenciesIntegrity();
			}
			// Who listened to an item of the old catalogue keeps listening to its new version.
			foreach(ShopItem item in _shopItems){
				ShopEntry previous = null;
				if(previousEntries != null && previousEntries.TryGetValue(item.Id, out previous) && previous is ShopItem){
					item.TakeListenersOf(previous as ShopItem);
				}
			}
			MoneyItem.OwnedCountHasChanged -= RaiseMoneyHasChangedEvent;
			MoneyItem.OwnedCountHasChanged += RaiseMoneyHasChangedEvent;
			RefreshPromos();
			return true;
		}
		
		bool ShopXmlDownloaded(){
			if(shopHasBeenReinitialized != null){
				shopHasBeenReinitialized();
			}
			return true;
		}

		void ApplyCurrentPromos () {
			foreach(AbstractPromo promo in ActivePromos){
				foreach(ShopEntry entry in promo.Items){
					promo.SetPromo(entry);
				}
			}
		}

		/// <summary>
		/// Each Parse method takes its own XMLElement section, one per kind of store data.
		/// </summary>
		void ParseItems (XMLElement itemsElement) {
			foreach(XMLElement element in itemsElement.GetChildren("item")){
				string name = element.GetAttribute("name");
				bool isMoney = element.GetAttribute("money") == "true";
				if(isMoney){
					_moneyName = name;
				}
				ShopItem item = new ShopItem(name, int.Parse(element.GetAttribute("price") ?? "0"), element.GetAttribute("consumable") != "false", element.GetAttribute("buyable") != "false", isMoney);
				LoadDependencies(element, item);
				LoadTags(element, item);
				AddToTheShop(item);
			}
		}
		
		static ShopItemList ParseItemList (XMLElement element) {
			List<ShopItemInfoWithinPack> infos = new List<ShopItemInfoWithinPack>();
			foreach(XMLElement line in element.GetChildren("item")){
				infos.Add(new ShopItemInfoWithinPack(line.GetAttribute("name"), int.Parse(line.GetAttribute("quantity") ?? "1"), line.GetAttribute("reducePriceIfAlreadyBought") == "true", line.GetAttribute("takePromoIntoAccount") == "true", line.GetAttribute("ignoreGameplayDependencies") == "true"));
			}
			return new ShopItemList(infos.ToArray());
		}
		
		void ParseInApps (XMLElement inAppsElement) {
			foreach(XMLElement element in inAppsElement.GetChildren("inapp")){
				ShopInApp inApp = new ShopInApp(element.GetAttribute("name"), ParseItemList(element));
				LoadTags(element, inApp);
				AddToTheShop(inApp);
			}
		}
		
		void ParsePacks (XMLElement packsElement) {
			foreach(XMLElement element in packsElement.GetChildren("pack")){
				ShopPack pack = new ShopPack(element.GetAttribute("name"), ParseItemList(element), float.Parse(element.GetAttribute("ratio") ?? "1", System.Globalization.CultureInfo.InvariantCulture));
				LoadDependencies(element, pack);
				LoadTags(element, pack);
				AddToTheShop(pack);
			}
		}
		
		void ParsePromos (XMLElement promosElement) {
			foreach(XMLElement element in promosElement.GetChildren("promo")){
				AbstractPromo promo = AbstractPromo.Parse(element.GetAttribute("type"), element.GetAttribute("date"), element.GetAttribute("items"));
				if(promo == null){
					UnityEngine.Debug.LogWarning("Shop: promo not understood: " + element.GetAttribute("type") + " " + element.GetAttribute("date"));
				}else{
					_shopPromos.Add(promo);
				}
			}
		}
		
		/// <summary>
		/// One dependency element each: item="name", noitem="name", gameplay="saveKey >= 3" or ads="true".
		/// </summary>
		void LoadDependencies (XMLElement shopBuyableWithMoneyElement, ShopEntry shopEntry) {
			foreach(XMLElement element in shopBuyableWithMoneyElement.GetChildren("dependency")){
				if(element.GetAttribute("item") != null){
					shopEntry.AddDependency(new ItemDependency(element.GetAttribute("item")));
				}else if(element.GetAttribute("noitem") != null){
					shopEntry.AddDependency(new NoItemDependency(element.GetAttribute("noitem")));
				}else if(element.GetAttribute("gameplay") != null){
					shopEntry.AddDependency(new GameplayDependency(element.GetAttribute("gameplay")));
				}else if(element.GetAttribute("ads") != null){
					shopEntry.AddDependency(new AddsDependency());
				}
			}
		}
		
		void LoadTags (XMLElement rootElement, ShopEntry shopElement) {
			foreach(XMLElement element in rootElement.GetChildren("tag")){
				shopElement.SetTag(element.GetAttribute("name"), element.GetAttribute("value"));
			}
		}
		
		void AddToTheShop(ShopEntry newShopElement){
			_shopEntries[newShopElement.Id] = newShopElement;
			if(newShopElement is ShopItem){
				_shopItems.Add(newShopElement as ShopItem);
			}else if(newShopElement is ShopPack){
				_shopPacks.Add(newShopElement as ShopPack);
			}else{
				_shopInApps.Add(newShopElement as ShopInApp);
			}
		}
		
	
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
		public void RestoreNonConsumable(){
			PrivateShopInternalFacade.Instance.RestoreItems();
		}
		public void RestoreNonConsumable(string inAppName){
			// Only what is owned for good comes back; consumables were used up.
			foreach(ShopItemInfoWithinPack info in (kShopData[inAppName] as ShopInApp).Items){
				if(!info.Item.Consumable){
					info.Give();
				}
			}
		}
		
		#region Statics
		public static Shop Instance{
			get{
				if(_instance == null){
					_instance = new Shop();
					_instance.CheckInit();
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
				return kShopData["PurchasableAds"] as ShopItem;
			}
		}
		
		/// <summary>
		/// The in-app of 9750 dollars.
		/// </summary>
		public static ShopInApp kCoins9750{
			get{
				return kShopData["com.evnoro.solviria.inapp.huge"] as ShopInApp;
			}
		}
		
		/// <summary>
		/// The in-app that gives four times what one dollar buys.
		/// </summary>
		public static ShopInApp kIap4From1usd{
			get{
				return kShopData["com.evnoro.solviria.inapp.x4"] as ShopInApp;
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
			_enabled = _driver.Initialize();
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
		public void OnPurchaseCompleted(string inAppName, int iResult){
			bool restored = !_buying;
			_buying = false;
			EPurchaseResult result = (EPurchaseResult)iResult;
			if(restored && result == EPurchaseResult.SUCCESS){
				// The store reports each restored purchase the same way, outside of any purchase.
				Shop.Instance.RestoreNonConsumable(inAppName);
			}
			if(PurchaseCompleted != null){
				PurchaseCompleted(inAppName, result);
			}
		}
		
		public bool IsEnabled{
			get{
				return _enabled;
			}
		}
		
		public bool IsBuying{
			get{
				return _buying;
			}
		}
		
		public void RestoreItems(){
			_driver.RestoreItems();
		}
		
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
			if(_buying){
				CoinsPopupManager.DisplayShopBusyPopup();
			}else if(!_enabled){
				CoinsPopupManager.DisplayShopNoShopPopup();
			}else{
				_buying = true;
				_driver.Buy(inAppName);
			}
		}
		
		/// <summary>
		/// Grants what the purchased in-app gives.
		/// </summary>
		public static void itemPurchaseCompleted(string inAppName){
			(Shop.kShopData[inAppName] as ShopInApp).Items.Give();
		}
		
		/// <summary>
		/// Hands a purchase receipt to the shop, as the store would: the store checks it like a
		/// purchase and answers through OnPurchaseCompleted.
		/// </summary>
		public static void setReceipt(string receipt){
			Instance.Buy(receipt);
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
			_dependencyList = new List<Dependency>();
			_Tags = new Dictionary<string, string>();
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
				return NonConsumableAndOwned ? EnumShopEntryState.ePurchasedAndApplied : EnumShopEntryState.eNotPurchased;
			}
		}
		
		public List<Dependency> Dependencies{
			get{ return _dependencyList; }
		}

		public void AddDependency(Dependency dependency){
			_dependencyList.Add(dependency);
		}
		
		public void CheckDependenciesIntegrity(){
			foreach(Dependency dependency in _dependencyList){
				if(!dependency.CheckIntegrity()){
					UnityEngine.Debug.LogWarning("Shop: " + _name + " has a broken dependency " + dependency);
				}
			}
		}
		
		public bool DependenciesSatisfied(){
			foreach(Dependency dependency in _dependencyList){
				if(!dependency.IsDependencySatisfied()){
					return false;
				}
			}
			return true;
		}
		
		public bool DependenciesSatisfied(VirtualShopSave virtualSave, bool ignoreGameplayDependencies){
			foreach(Dependency dependency in _dependencyList){
				if(!(ignoreGameplayDependencies && dependency.IsGameplayDependency) && !dependency.IsDependencyVirtuallySatisfied(virtualSave)){
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// The tag's value, or null when the entry has no such tag.
		/// </summary>
		public string GetTag(string tagName){
			string value;
			_Tags.TryGetValue(tagName, out value);
			return value;
		}
		
		public void SetTag(string tagName, string value){
			_Tags[tagName] = value;
		}
		
		public QuantityPromo QuantityPromo {
			get{
				return _quantityPromo;
			}
			set{
				_quantityPromo = value;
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
			object savedCount;
			Dictionary<string, object> gameplay;
			Game.UserSettings.Instance.GetEnvironnementDict(Game.EEnvDict.E_ENV_DICT_GAMEPLAY, out gameplay);
			if(gameplay.TryGetValue(name, out savedCount)){
				OwnedCount = (int)savedCount;
			}
		}
		
		public ShopItem(string name, int basePrice, bool consumable, bool buyable, bool isMoney):this(name){
			_basePrice = basePrice;
			_consumable = consumable;
			_buyable = buyable;
			_isMoney = isMoney;
		}
		
		public bool Buyable{
			get{
				return _buyable && !NonConsumableAndOwned && DependenciesSatisfied();
			}
		}
		
		public bool Consumable{
			get{
				return _consumable;
			}
		}
		
		/// <summary>
		/// Spends the price and gives one unit (more under a quantity promo); false, and nothing
		/// changes, when the item is not buyable or the money is short.
		/// </summary>
		public override bool Buy(){
			if(!Buyable || Shop.Instance.Money < Price){
				return false;
			}
			Shop.Instance.AddMoney(-Price);
			Give(1, true);
			ValbezoGame.SaveGame();
			return true;
		}
		
		public override bool NonConsumableAndOwned{
			get{
				return !_consumable && OwnedCount > 0;
			}
		}
		
		public PricePromo Promo {
			get{
				return _promo;
			}
			set{
				_promo = value;
			}
		}
		
		public int BasePrice{
			get{
				return _basePrice;
			}
		}
		
		public int Price{
			get{
				return _promo != null ? _promo.ApplyPromo(_basePrice) : _basePrice;
			}
		}
		
		/// <summary>
		/// Adds units, multiplied by the quantity promo when it counts; a non-consumable is owned once.
		/// </summary>
		public void Give(int quantity, bool takePromoIntoAccount){
			SetOwnedCount(CountAfterGive(OwnedCount, quantity, takePromoIntoAccount));
		}
		
		int CountAfterGive(int ownedCount, int quantity, bool takePromoIntoAccount){
			if(takePromoIntoAccount && QuantityPromo != null){
				quantity = QuantityPromo.ApplyPromo(quantity);
			}
			return _consumable ? ownedCount + quantity : 1;
		}
		
		
		/// <summary>
		/// Has a private setter, so code outside the class changes the count through SetOwnedCount.
		/// </summary>
		public int OwnedCount { private set;get;}
		
		internal void TakeListenersOf(ShopItem previous){
			OwnedCountHasChangedInternal = previous.OwnedCountHasChangedInternal;
		}
		
		public void SetOwnedCount(int quantity){
			OwnedCount = quantity;
			ValbezoGame._Settings.SetStoredValue(Game.EEnvDict.E_ENV_DICT_GAMEPLAY, Id, quantity);
			if(OwnedCountHasChangedInternal != null){
				OwnedCountHasChangedInternal(this, quantity);
			}
		}
		/// <summary>
		/// Takes a quantity, a promo flag and a VirtualShopSave to record the change in.
		/// </summary>
		public void VirtuallyGive(int quantity,bool takePromoIntoAccount,VirtualShopSave virtualSave){
			virtualSave.SetEntry(Game.EEnvDict.E_ENV_DICT_GAMEPLAY, Id, CountAfterGive(virtualSave.GetOwnedCount(this), quantity, takePromoIntoAccount));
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
				_items.AddOwnedCountHandler(value);
			}
			remove{
				_items.RemoveOwnedCountHandler(value);
			}
		}
		
		public PricePromo Promo{
			get{
				return _promo;
			}
			set{
				_promo = value;
			}
		}
		
		public ShopPack(string name):base(name, EShopEntryType.E_SHOP_ELEMENT_TYPE_PACK){
		}
		
		public ShopPack(string name, ShopItemList items, float basePriceRatio):this(name){
			_items = items;
			_basePriceRatio = basePriceRatio;
		}
		
		/// <summary>
		/// The lines' prices times the pack's ratio, without its own promo.
		/// </summary>
		public int BasePrice{
			get{
				return (int)(_items.Price * _basePriceRatio);
			}
		}
		
		public int Price{
			get{
				return _promo != null ? _promo.ApplyPromo(BasePrice) : BasePrice;
			}
		}
		
		public bool Buyable{
			get{
				return !NonConsumableAndOwned && DependenciesSatisfied() && _items.DependenciesSatisfied();
			}
		}
		
		public ShopItemList Items{
			get{
				return _items;
			}
		}
		
		public override bool Buy(){
			if(!Buyable || Shop.Instance.Money < Price){
				return false;
			}
			Shop.Instance.AddMoney(-Price);
			_items.Give();
			ValbezoGame.SaveGame();
			return true;
		}
		
		public override bool NonConsumableAndOwned{
			get{
				return _items.NonConsumableAndOwned;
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
				_items.AddOwnedCountHandler(value);
			}
			remove{
				_items.RemoveOwnedCountHandler(value);
			}
		}
		
		public event Action<ShopInApp, PrivateShopInternalFacade.EPurchaseResult> PurchaseCompleteEvent;
	
		/// <summary>
		/// Its signature matches PrivateShopInternalFacade.PurchaseCompleted, so it can be
		/// subscribed to that event directly.
		/// </summary>
		void OnPurchaseCompleted(string inAppName, PrivateShopInternalFacade.EPurchaseResult result){
			if(inAppName != Id){
				return;
			}
			PrivateShopInternalFacade.Instance.PurchaseCompleted -= OnPurchaseCompleted;
			if(result == PrivateShopInternalFacade.EPurchaseResult.SUCCESS){
				PrivateShopInternalFacade.itemPurchaseCompleted(Id);
				ValbezoGame.SaveGame();
			}
			if(PurchaseCompleteEvent != null){
				PurchaseCompleteEvent(this, result);
			}
		}
		
		public ShopInApp(string name):base(name, EShopEntryType.E_SHOP_ELEMENT_TYPE_IN_APP){
		}
		
		public ShopInApp(string name, ShopItemList items):this(name){
			_items = items;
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
				int amount = 0;
				foreach(ShopItemInfoWithinPack info in _items){
					if(info.Item == Shop.Instance.MoneyItem){
						amount += info.Quantity;
					}
				}
				return amount;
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
			PrivateShopInternalFacade facade = PrivateShopInternalFacade.Instance;
			bool accepted = facade.IsEnabled && !facade.IsBuying;
			if(accepted){
				facade.PurchaseCompleted += OnPurchaseCompleted;
			}
			facade.Buy(Id);
			return accepted;
		}
		
		public override bool NonConsumableAndOwned{
			get{
				return _items.NonConsumableAndOwned;
			}
		}
	}

}
