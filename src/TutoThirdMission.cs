/*
 * Third training mission. The bunker's life is set to a ratio at start; on scene ready an
 * air-support popup and text follow, with air support at a random time and a pick-the-crates text
 * when it has one. ExtraUpdate waits until the wave manager counts no enemies, then takes the next
 * character spawned by the buildings as the tank. Once the tank has finished moving, a popup and
 * text highlight it with a marker that follows it each frame. When the tank or marker is gone or
 * its life is 0, the highlight is removed and a combo popup leads to the conclusion scene.
 */
using System.Collections.Generic;
using UnityEngine;
using static Utils;

public class TutoThirdMission : TutoManager
{
	#region Unity Serialize Fields

	[SerializeField]
    private float _bunkerStartHitPointRatio;

    [SerializeField]
	private NarrativeTextInfo _narrativeTextAirSupport;
    [SerializeField]
    private PopupTutoBFF _popupTutoAirSupport;
    [SerializeField]
    private NarrativeTextInfo _narrativeTextPickTheCrates;

    [SerializeField]
    private float _timeToWaitBeforeMoveToTank;
    [SerializeField]
    private NarrativeTextInfo _narrativeTextTank;
    [SerializeField]
    private float _timeToWaitBeforePopupTank;
    [SerializeField]
	private NarrativeTextInfo _narrativeTextShootTank;
	[SerializeField]
	private PopupTutoBFF _popupTutoTank;
    [SerializeField]
    private float _tankHighlightedZoneSize;
    [SerializeField]
    private float _timeToWaitBeforeRemoveHigLight;

    [SerializeField]
    private float _timeToWaitBeforePopupCombo;
    [SerializeField]
	private NarrativeTextInfo _narrativeTextCombo;
	[SerializeField]
	private PopupTutoBFF _popupTutoCombo;

	#endregion Unity Serialize Fields

	private	bool								_waitingAirSupport;
	private	bool								_tankIsHighlighted;
	private	Character							_theTank;
	private SceneDownlight.Pastille 				   _thePastilleUnderTheTank;

    /// <summary>
    /// Only mission 4 queues the conclusion from the result screen.
    /// </summary>
    public override void ResultScreenAction()
    {
		if(GameData.GetInstance().GetCurrentMission()==4)
		{
			GameData.GetFrameworkInstance().FlowSystem.Queue(ESceneList.SCENE_TUTO3_CONCLUSION);
		}
    }

    protected override void ExtraUpdate()
	{
		if(this._waitingAirSupport == true)
		{
			// The first frame with no enemies ends the air-support phase; the flag is cleared so
			// this happens once.
			if(GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().GetCurrentNumberOfEnemies(false) == 0)
			{
				this._waitingAirSupport = false;
				// The next one to come out is the tank.
				GameData.GetInstance().GetInGameSceneAccessor().GetBuildingsInfectionAccessor().OnSpawnCharacterEvent += this.TankHasSpawn;
				this.Wait(1.0f, this.DisplayNarrativeTank);
			}
		}
		if(this._tankIsHighlighted == true)
		{
            {
                // The highlight ends on the first frame where the tank is gone, the marker is gone
                // or the tank's life reads 0; otherwise the marker moves to the tank.
                if((this._theTank == null)   || 
                    (this._thePastilleUnderTheTank == null) || 
                   (this._theTank.GetCurrentTotalLife() == 0))
                {
                    this._tankIsHighlighted = false;

                    this.Wait(this._timeToWaitBeforeRemoveHigLight, this.RemoveTankHighLight);
                }
                else
                    this.UpdatePastille();
			}
		}
	}

	protected override void ExtraDestroy()
	{
		InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
		SpawnPoint.characterIsSpawned -= this.TankHasSpawn;
	}

    protected override void ExtraStart()
	{
        GameData.GetInstance().GetInGameSceneAccessor().GetBunkerAccessor().ResurectWithRatio(this._bunkerStartHitPointRatio);
		this.WhenSceneIsReady(this.SceneIsReady);
	}

	private void SceneIsReady()
	{
		this.Wait(1.0f, this.DisplayPopupAirSupport);
	}
	
	private void DisplayPopupAirSupport()
	{
		this.DisplayPopup(this._popupTutoAirSupport, DisplayNarrativeAirSupport);
	}

	private void DisplayNarrativeAirSupport()
	{
        WaveManager.MissionDescription	desc =  GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().GetMissionDescription();

		// Set even without air support, so the wait for zero enemies starts in either case.
		this._waitingAirSupport = true;
        if(desc.airSupport != null)
        {
		    GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().StartAirSupportAtRandomTime(desc.airSupport.callGap2.x, desc.airSupport.callGap2.y, false);
            // Once the latest time of the call has passed, its crates are down to be picked.
            this.Wait(desc.airSupport.callGap2.y, this.DisplayNarrativePickTheCrates);
        }
		this.DisplayNarrativeText(this._narrativeTextAirSupport, "incoming airstrike");
	}

	private void DisplayNarrativePickTheCrates()
    {
		this.DisplayNarrativeText(this._narrativeTextPickTheCrates, "pick the crates");
	}

	private void TankHasSpawn(SpawnPoint sp, Character ch)
    {
		// Detaches at once, so only the first spawned character is taken as the tank.
		GameData.GetInstance().GetInGameSceneAccessor().GetBuildingsInfectionAccessor().OnSpawnCharacterEvent -= TankHasSpawn;
		this._theTank = ch;
        this.Wait(2.0f, this.TankMoveTo);
    }

	private void TankMoveTo()
    {
		FollowPath							sFP;

		sFP		= this._theTank.GetComponent<FollowPath>();
        // The popup waits until the tank's path move finishes; the handler then detaches itself.
        sFP.OnMoveToFinishedEvent += this.WaitForTankPopup;
    }

	private void WaitForTankPopup()
    {
		this._theTank.GetComponent<FollowPath>().OnMoveToFinishedEvent -= this.WaitForTankPopup;
		this.Wait(this._timeToWaitBeforePopupTank, this.DisplayTankPopup);
	}

	private void DisplayTankPopup()
	{
		this.DisplayPopup(this._popupTutoTank, this.DisplayNarrativeShootTank);
	}

	private void DisplayNarrativeShootTank()
	{
		this.DisplayNarrativeText(this._narrativeTextShootTank, "shoot the tank");
		// The scene downlight is resized and forced on for the tank; RemoveTankHighLight turns the
		// forcing off again.
		SceneDownlight.Instance.SetRadius(this._tankHighlightedZoneSize);
		SceneDownlight.Instance.SetIsAlwaysActive(true);
		this._thePastilleUnderTheTank = SceneDownlight.Pastille.EmitPastille(this._theTank.transform.position, 0);
		this._tankIsHighlighted = true;
	}

	private void DisplayNarrativeTank()
	{
		this.DisplayNarrativeText(this._narrativeTextTank, "the guru");
		this.Wait(this._timeToWaitBeforeMoveToTank, this.TankMoveTo);
	}

	private void UpdatePastille()
    {
		this._thePastilleUnderTheTank.gameObject.transform.position = this._theTank.transform.position;
	}

	/// <summary>
	/// Destroys the marker, then waits before the combo popup.
	/// </summary>
	private void RemoveHighLight()
	{
		Destroy(this._thePastilleUnderTheTank.gameObject);
		this.Wait(this._timeToWaitBeforePopupCombo, this.DisplayComboPopup);
	}

	private void RemoveTankHighLight()
	{
		InGameScene.SceneIsReadyEvent  -= this.SceneIsReady;
		SceneDownlight.Instance.SetIsAlwaysActive(false);

		this.RemoveHighLight();
	}
	
	private void DisplayComboPopup()
	{
		// Dismissing the combo popup queues the conclusion scene.
		this.DisplayPopup(this._popupTutoCombo, ()=> GameData.GetFrameworkInstance().FlowSystem.Queue(ESceneList.SCENE_TUTO3_CONCLUSION));
	}
}
