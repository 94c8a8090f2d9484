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

	}
	
	void CallbackToNewItem(string itemName)
	{
		// Only the war goody info item reveals the brand boost sprite. Any other name is ignored.
		if(itemName=="WarGoodyInfo")
		{
			ShowBrandBoostItem();
		}
	}


	private void onSwitchMiddle()
	{
		
	}
	
	void onSwitchStartExit()
	{
		// The tutorial item's new tag is cleared and saved right away, so leaving this screen
		// keeps the change.
		PlayerProfile.Instance.RemoveNewTag(__.UI_TUTORIAL_ITEM);
		PlayerProfile.Instance.Save();
		Debug.Log(PlayerProfile.Instance.ToString());
	}

	public void Init() {

	}
	void Start() {

	}
}
