/*
 * Weapon menu panel. Init runs once: it lets the gift item manager show the brand boost sprite,
 * tells it the player is back from a game, and gives each weapon item this panel and the upgrade
 * panel. onSwitchMiddle refreshes the items, shows the weapon upgrade tutorial and sends an
 * analytics view. onSwitchStartExit hides the tutorial, removes the new tag of __.UI_TUTORIAL_ITEM
 * and saves the profile.
 */
using UnityEngine;
using Valbezo;

public class WeaponPanelBFF : MonoBehaviour
{
	#region Param
	public UIButton backButton;
	
	public ButtonContinueBFF buttonContinue;
	
	public UpgradeScreenBFF upgradePanel;
	#endregion

	#region Privates
	[SerializeField]
	private TutoMenuManagerBFF _tutoMenuManager;
	[SerializeField]
	UISprite _brandBoostSprite;
	#endregion

	private bool bInitialised = false;
	
	private void ShowBrandBoostItem()
	{
		_brandBoostSprite.gameObject.SetActive(true);
	}
	
	void CallbackToNewItem(string itemName)
	{
		// Only the WarGoodyInfo item shows the brand boost sprite.
		if(itemName=="WarGoodyInfo")
		{
			ShowBrandBoostItem();
		}
	}


	private void onSwitchMiddle()
	{
		Init();
		foreach (WeaponItemBFF item in GetComponentsInChildren<WeaponItemBFF>(true))
		{
			item.InitOrRefresh();
		}
		_tutoMenuManager.DisplayTuto(TutoMenuManagerBFF.ETuto.E_WEAPON_TO_UPGRADE);
		Valbezo.Analytics.Instance.SendView("menu/weaponMenu");
	}
	
	void onSwitchStartExit()
	{
		_tutoMenuManager.HideTuto(TutoMenuManagerBFF.ETuto.E_WEAPON_TO_UPGRADE);
		PlayerProfile.Instance.RemoveNewTag(__.UI_TUTORIAL_ITEM);
		PlayerProfile.Instance.Save();
		Debug.Log(PlayerProfile.Instance.ToString());
	}

	public void Init() {
		// Start and onSwitchMiddle both call Init; whichever runs first does the work.
		if (bInitialised)
		{
			return;
		}
		bInitialised = true;
		// The gift item offered after a mission shows on this screen.
		GiftItemManager.Instance.ShowBrandBoostItem = ShowBrandBoostItem;
		GiftItemManager.Instance.BackFromInGame();
		foreach (WeaponItemBFF item in GetComponentsInChildren<WeaponItemBFF>(true))
		{
			item.weaponScreenEvents = this;
			item.upgradePanel = upgradePanel;
		}
	}
	void Start() {
		Init();
	}
}
