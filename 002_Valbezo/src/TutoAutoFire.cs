using Valbezo;
using UnityEngine;

public class TutoAutoFire : TutoManager
{
    [SerializeField]
    private float _timeBeforePopupTutoAutoFire = 4;

	[SerializeField]
	private AbstractValbezoPopup _popupTutoAutoFire = null;

	[SerializeField]
	private string _narrativeText;

    private ShopItem upgradeMachinGun;
    private ShopItem upgradeFlame;
    /// <summary>
    /// Static, so the flag is shared by every instance and stays set across scene loads.
    /// </summary>
    private static bool _autoFire = false;
    private bool _autoFireRegisteredOnExitScene;

    protected override void ExtraDestroy()
	{

	}

	protected override void ExtraStart()
	{
		
	}

	private void SceneIsReady()
	{
		
	}


    private void SceneIsStarted()
	{
		
	}
	
	private void DisplayAutoFirePopup()
	{
		PopupTutoBFF popupManager = PopupTutoBFF.Instance;
		
		// The string names the PopupDisplayed method below, called on this gameObject. Rename both
		// together.
		popupManager.ShowPopup(PopupRessourceConstants.POPUP_TUTORIAL_BFF_PATH, PopupTutoBFF.EAnchor.E_MIDDLE, 0f, 0f, "PopupDisplayed", gameObject, true);

        _popupTutoAutoFire.SetNarrativeText(_narrativeText, "POPUP",false);

        // Content is set after the popup is shown, and RefreshData then applies it.
        popupManager.Resources.SetData(PopupTutoBFF.CONTENT_ID, _popupTutoAutoFire);

        popupManager.RefreshData();
    }

    private void PopupDisplayed()
    {
		Debug.LogError("***** TutoAutoFire#PopupDisplayed");
		LSJAVA.preLogIOS("TutoAutoFire#PopupDisplayed");

		// Autofire is turned on only once the popup has been displayed.
		InGameInputController.overrideAutoFire(true);
    }

    private void OnStartExitScene() {
		
	}
}
