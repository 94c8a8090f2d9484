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
	private WeaponState weaponState;
	
	#endregion
	/// <summary>
	/// Values are explicit, so stored or cast numbers keep their meaning if entries are reordered.
	/// </summary>
	private enum WeaponState {
		E_LOCKED = 0,
		E_BUYABLE = 1,
		E_UPGRADABLE = 2,
		E_FULLY_UPGRADED = 3,
		E_NOT_EQUIPPED = 4,
	}
	
	#region init and refresh

	public void InitOrRefresh() {

	}

	void OnEnable(){

	}
	
	void OnDisable(){

	}
	
	void Start () {

	}

	private void Unlock(bool unlocked) {

	}

	private void RefreshButton()
	{

	}

	private void Refresh() {

	}
	private void Init() {
	}
	#endregion
	private void EquipmentHasChanged(AbstractWeapon.EWeaponType arg1, AbstractWeapon.EWeapon arg2) {
	}
	
	private void ActionButtonClick() {
	}
}
