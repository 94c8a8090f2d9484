/*
 * Teaches the machine gun. On scene ready it shows a character popup, but only while the static
 * flag is unset, and then the machine-gun popup, its narrative and a drag hint, each after a
 * configured delay. Separately, ExtraUpdate watches the cooling texture value of the firearms. The
 * first time it reads exactly 0, it shows the stopped text and, after a delay, picks the next
 * scene from the tutorial-mission flags and starts the fade.
 */
using UnityEngine;

public class TutoMachineGun : TutoManager
{
	#region Unity Serialize Fields
	[SerializeField]
	private float _timeBeforePopupBernarLaGachette;
	[SerializeField]
	private PopupTutoBFF _popupBernardLaGachette;

	[SerializeField]
	private float _timeBeforePopupTutoMachineGun;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextMachineGun;
	[SerializeField]
	private PopupTutoBFF _popupTutoMachineGun;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextDragMachineGun;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextMachineGunStopped;

	[SerializeField]
	private float _timeBeforeFirstWaveOrGoodBy;
	#endregion Unity Serialize Fields

	private bool _infiniteMg;
	/// <summary>
	/// Static: set when the first popup is dismissed, so later instances go straight to the
	/// machine-gun popup.
	/// </summary>
	static private bool _bernardLaGachette = false;

    protected override void ExtraStart()
    {
		this.WhenSceneIsReady(this.SceneIsReady);
    }

	protected override void ExtraDestroy()
	{
		this.OnlyOnStartExitScene();
	}

	private void SceneIsReady()
	{
		if (!_bernardLaGachette)
			this.Wait(this._timeBeforePopupBernarLaGachette, this.DisplayBernardLaGachettePopup);
		else
			this.Wait(this._timeBeforePopupTutoMachineGun, this.DisplayMachineGunPopup);
	}

	private void DisplayBernardLaGachettePopup()
	{
		this.DisplayPopup(this._popupBernardLaGachette, this.WaitBeforDisplayMachineGunPopup);
	}
	
	private void WaitBeforDisplayMachineGunPopup()
	{
		_bernardLaGachette = true;
		this.Wait(this._timeBeforePopupTutoMachineGun, this.DisplayMachineGunPopup);
	}
	
	private void DisplayMachineGunPopup()
	{
		this.DisplayPopup(this._popupTutoMachineGun, this.DisplayNarrativeMachineGun);
	}
	
	protected override void ExtraUpdate()
	{
		// _infiniteMg lets this branch run once per instance. The check is made every frame from
		// the start, not only after the popups.
		if (this._infiniteMg == false && GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().textureCooling.value == 0)
		{
			this._infiniteMg = true;
            this.HideNarrativeText();
			this.DisplayNarrativeText(this._narrativeTextMachineGunStopped, "TutoMachineGun - MachineGun stopped");
			this.Wait(this._timeBeforeFirstWaveOrGoodBy, this.FinishTuto);
		}
	}

	private void DisplayNarrativeMachineGun()
	{
		this.DisplayNarrativeText(this._narrativeTextMachineGun, "TutoMachineGun - Unlimited ammunitions machine gun");
		// The same delay that came before the machine-gun popup is reused between its narrative
		// and the drag hint.
		this.Wait(this._timeBeforePopupTutoMachineGun, this.DisplayNarrativeDragMachineGun);
	}

	private void DisplayNarrativeDragMachineGun()
	{
		this.DisplayNarrativeText(this._narrativeTextDragMachineGun, "TutoMachineGun - Drag the mitraileuse");
	}

	private void FinishTuto()
	{
		// Either pending tutorial mission leads to the tutorial intro scene; with neither pending,
		// the game scene follows.
		if (TutoManager.ShouldLaunchTutoMission1)
		{
            InGameScene.nextScene = ESceneList.SCENE_TUTO_INTRO;
        }
        else if (TutoManager.ShouldLaunchTutoMission2)
        {
            InGameScene.nextScene = ESceneList.SCENE_TUTO_INTRO;
        }
        else
        {
            InGameScene.nextScene = ESceneList.SCENE_IN_GAME;
        }

		InGameScene.Instance.ActivateFade();
	}

	private void OnlyOnStartExitScene()
	{
		this.HideNarrativeText();
		InGameScene.SceneIsReadyEvent -= this.SceneIsReady;

		InGameScene.PauseEvent -= this.OnlyOnStartExitScene;
	}
}
