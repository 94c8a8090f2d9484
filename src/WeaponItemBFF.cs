/*
 * One row of the weapon menu, showing the weapon's name, sprite, upgrade stars, price, lock
 * overlay and equipped check box, plus one action button whose meaning follows the row's state.
 * Init looks up the children once. Refresh derives the state from the shop entry, its upgrades and
 * the weapon equipped in the slot, then updates every widget. Start, OnEnable, equipment changes
 * and owned-count changes all lead back to Refresh, and equipping a weapon refreshes every row of
 * the panel.
 */
using UnityEngine;

public class WeaponItemBFF : MonoBehaviour {

	#region       references and variables
	public WeaponPanelBFF weaponScreenEvents;

	/// <summary>
	/// Hidden in the Inspector, but still serialized because the field is public.
	/// </summary>
	[HideInInspector]
	public UpgradeScreenBFF upgradePanel;

	/// <summary>
	/// The weapon this row stands for, chosen per item in the Inspector.
	/// </summary>
	[SerializeField]
	AbstractWeapon.EWeapon eWeapon;
	
	private WeaponItemStarButtonBFF	_stars;

	private WeaponItemLockedBFF _locked;

	private SerializedPriceEntry _price;

	private UILabel _titleLabel;
		
	private UISprite _weaponSprite;

	private UISprite _background;

	private UISprite _checkBoxSprite;

	private UIButton _buyButton;

	private UISprite _buyButtonBG;

	private UILabel _buyButtonLabel;
	
	public UIPanel parentPanel;
	
	public UIPanel hiddingPanel;
	
	private bool _hasBeenInitiliazed;
	
	private bool _hasBeenStarted;
	/// <summary>
	/// Set only by Refresh; ActionButtonClick acts on the value from the last refresh.
	/// </summary>
	private WeaponState weaponState;
	
	#endregion
	/// <summary>
	/// Values are explicit, so stored or cast numbers keep their meaning if entries are reordered.
	/// </summary>
	private enum WeaponState {
		/// <summary>
		/// RefreshButton indexes its label keys by these values, so the key array must keep this
		/// order.
		/// </summary>
		E_LOCKED = 0,
		E_BUYABLE = 1,
		E_UPGRADABLE = 2,
		E_FULLY_UPGRADED = 3,
		E_NOT_EQUIPPED = 4,
	}
	
	#region init and refresh

	public void InitOrRefresh() {
		if (!_hasBeenInitiliazed)
		{
			Init();
		}
		Refresh();
	}

	void OnEnable(){
		MissionVariables.equipmentHasChanged += EquipmentHasChanged;
		// Unity calls OnEnable before the first Start, so the owned-count handler is added here
		// only on later enables. Start adds it the first time, and the flag keeps it from being
		// added twice.
		if (_hasBeenStarted)
		{
			ShopItem.OwnedCountHasChanged += OwnedCountHasChanged;
			Refresh();
		}
	}
	
	void OnDisable(){
		MissionVariables.equipmentHasChanged -= EquipmentHasChanged;
		if (_hasBeenStarted)
		{
			ShopItem.OwnedCountHasChanged -= OwnedCountHasChanged;
		}
	}
	
	void Start () {
		_hasBeenStarted = true;
		InitOrRefresh();
		ShopItem.OwnedCountHasChanged += OwnedCountHasChanged;
	}

	private void Unlock(bool unlocked) {
		_locked.gameObject.SetActive(!unlocked);
		_price.gameObject.SetActive(unlocked);
		_background.color = unlocked ? Color.white : Color.grey;
		if (!unlocked)
		{
			_locked.SetShopItem(ShopItem);
		}
	}

	private void RefreshButton()
	{
		string[] keyByState = { "T_LOCKED", "T_BUY", "T_UPGRADE", "T_FULLY_UPGRADED", "T_EQUIP" };
		_buyButtonLabel.text = Localization.Get(keyByState[(int)weaponState]);
		_buyButton.isEnabled = weaponState != WeaponState.E_LOCKED;
		// Run after Unlock, so this decides price visibility: only a buyable row shows its price.
		_price.gameObject.SetActive(weaponState == WeaponState.E_BUYABLE);
	}

	private void Refresh() {
		Valbezo.ShopItem item = ShopItem;
		int ownedUpgrades = 0;
		int upgrades = 0;
		// Each upgrade of the weapon counts as owned when its shop entry has at least one. Three
		// upgrades with 2 owned show 2 stars and, once the weapon is equipped, leave the row
		// upgradable.
		foreach (AbstractWeapon.UpgradeInfo upgrade in AbstractWeapon.weaponInfoByWeaponType[(int)eWeapon])
		{
			upgrades++;
			ownedUpgrades += ((Valbezo.ShopItem)Valbezo.Shop.kShopData[UpgradeScreenItemBFF.UpgradeShopName(eWeapon, upgrade.eUpgrade)]).OwnedCount > 0 ? 1 : 0;
		}
		// Checked in order: unmet dependencies lock the row even when it is owned, then an unowned
		// weapon is buyable, then an owned weapon not in its slot can be equipped.
		if (!item.DependenciesSatisfied())
		{
			weaponState = WeaponState.E_LOCKED;
		}
		else if (item.OwnedCount == 0)
		{
			weaponState = WeaponState.E_BUYABLE;
		}
		else if (!IsEquipped)
		{
			weaponState = WeaponState.E_NOT_EQUIPPED;
		}
		else
		{
			weaponState = ownedUpgrades < upgrades ? WeaponState.E_UPGRADABLE : WeaponState.E_FULLY_UPGRADED;
		}
		// On locked rows, Unlock also points the lock overlay at the shop entry so it shows the
		// rank needed.
		Unlock(weaponState != WeaponState.E_LOCKED);
		_stars.SetWeaponLevel(ownedUpgrades);
		_checkBoxSprite.enabled = item.OwnedCount > 0 && IsEquipped;
		RefreshButton();
	}
	private void Init() {
		_stars = GetComponentInChildren<WeaponItemStarButtonBFF>(true);
		_locked = GetComponentInChildren<WeaponItemLockedBFF>(true);
		_price = GetComponentInChildren<SerializedPriceEntry>(true);
		_buyButton = Utils.FindInChildren<UIButton>(this, "ActionButton");
		_titleLabel = Utils.FindInChildren<UILabel>(this, "Title");
		_buyButtonLabel = Utils.FindInChildren<UILabel>(this, "BuyButtonLabel");
		_weaponSprite = Utils.FindInChildren<UISprite>(this, "WeaponSprite");
		_background = Utils.FindInChildren<UISprite>(this, "Background");
		_checkBoxSprite = Utils.FindInChildren<UISprite>(this, "CheckBox");
		_buyButtonBG = Utils.FindInChildren<UISprite>(this, "BuyButtonBG");
		_stars.Init();
		_locked.Init();
		string weaponName = AbstractWeapon.weaponInfoByWeaponType[(int)eWeapon].name;
		_titleLabel.text = Localization.Get(weaponName);
		_weaponSprite.spriteName = weaponName;
		_price.ShopEntry = ShopItem;
		_hasBeenInitiliazed = true;
	}
	#endregion
	private void EquipmentHasChanged(AbstractWeapon.EWeaponType weaponType, AbstractWeapon.EWeapon weapon) {
		// Changes to another slot cannot affect this row, and before Init the widgets have not
		// been looked up yet.
		if (_hasBeenInitiliazed && weaponType == Slot)
		{
			Refresh();
		}
	}
	
	private void ActionButtonClick() {
		// A locked row does nothing; the buy button is also disabled in that state.
		switch (weaponState)
		{
			case WeaponState.E_BUYABLE:
				ShopItem.Buy();
				break;
			case WeaponState.E_UPGRADABLE:
			case WeaponState.E_FULLY_UPGRADED:
				upgradePanel.Init(eWeapon);
				upgradePanel.backButtonDestination = parentPanel;
				NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, upgradePanel.GetComponent<UIPanel>(), ETransitionType.Movement);
				break;
			case WeaponState.E_NOT_EQUIPPED:
				MissionVariables.SetCurrentEquippedWeapon(Slot, eWeapon);
				// Every row of the panel refreshes, so the weapon that left this slot loses its
				// check box.
				foreach (WeaponItemBFF item in weaponScreenEvents.GetComponentsInChildren<WeaponItemBFF>(true))
				{
					item.InitOrRefresh();
				}
				break;
		}
	}

	/// <summary>
	/// The gesture each weapon is fired with (EWeapon order): the trails slide, the bursts are held.
	/// </summary>
	private static readonly AbstractWeapon.EWeaponType[] kSlotByWeapon = {
		AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE, AbstractWeapon.EWeaponType.E_LONGPRESS, AbstractWeapon.EWeaponType.E_TAP, AbstractWeapon.EWeaponType.E_TAP,
		AbstractWeapon.EWeaponType.E_TAP, AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS, AbstractWeapon.EWeaponType.E_LONGPRESS, AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE
	};

	private AbstractWeapon.EWeaponType Slot {
		// Indexed by the weapon's enum value, so the table must list one slot per weapon, in
		// EWeapon order.
		get { return kSlotByWeapon[(int)eWeapon]; }
	}

	private bool IsEquipped {
		get {
			switch (Slot) {
				case AbstractWeapon.EWeaponType.E_TAP:
					return MissionVariables.EquippedTapWeapon == eWeapon;
				case AbstractWeapon.EWeaponType.E_LONGPRESS:
					return MissionVariables.EquippedLongPressWeapon == eWeapon;
				case AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE:
					return MissionVariables.EquippedDoubleFingerSlideWeapon == eWeapon;
				// Any slot other than tap, long press and double finger slide is read as the
				// double long press one.
				default:
					return MissionVariables.EquippedDoubleLongPressWeapon == eWeapon;
			}
		}
	}

	private Valbezo.ShopItem ShopItem {
		get { return (Valbezo.ShopItem)Valbezo.Shop.kShopData[AbstractWeapon.weaponInfoByWeaponType[(int)eWeapon].name]; }
	}

	private void OwnedCountHasChanged(Valbezo.ShopItem item, int newCount) {
		Refresh();
	}
}
