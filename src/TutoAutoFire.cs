/*
 * Tutorial step that offers auto fire. Once the scene is ready, and only if auto fire has not been
 * turned on yet, it waits a set number of seconds and then shows the auto-fire popup with its
 * narrative text. PopupDisplayed sets the static flag and turns auto fire on through
 * InGameInputController. Leaving the scene hides the narrative text.
 */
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
    /// Static, so once the popup has been shown, later scenes in the same run skip it.
    /// </summary>
    private static bool _autoFire = false;
    private bool _autoFireRegisteredOnExitScene;

    protected override void ExtraDestroy()
	{
		this.OnStartExitScene();
	}

	protected override void ExtraStart()
	{
		this.WhenSceneIsReady(this.SceneIsReady);
	}

	private void SceneIsReady()
	{
		if (!_autoFire)
			this.Wait(this._timeBeforePopupTutoAutoFire, this.DisplayAutoFirePopup);
	}


    private void SceneIsStarted()
	{
		
	}
	
	private void DisplayAutoFirePopup()
	{
		PopupTutoBFF popupManager = PopupTutoBFF.Instance;
		
		// The popup is given this GameObject and the name PopupDisplayed, which is the method
		// below.
		popupManager.ShowPopup(PopupRessourceConstants.POPUP_TUTORIAL_BFF_PATH, PopupTutoBFF.EAnchor.E_MIDDLE, 0f, 0f, "PopupDisplayed", gameObject, true);

        _popupTutoAutoFire.SetNarrativeText(_narrativeText, "POPUP",false);

        popupManager.Resources.SetData(PopupTutoBFF.CONTENT_ID, _popupTutoAutoFire);

        popupManager.RefreshData();
    }

    private void PopupDisplayed()
    {
		Debug.LogError("***** TutoAutoFire#PopupDisplayed");
		LSJAVA.preLogIOS("TutoAutoFire#PopupDisplayed");

		_autoFire = true;
		InGameInputController.overrideAutoFire(true);
    }

    private void OnStartExitScene() {
		this.HideNarrativeText();
		if (!this._autoFireRegisteredOnExitScene)
		{
			this._autoFireRegisteredOnExitScene = true;
			InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
		}
	}
}
