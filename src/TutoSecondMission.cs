/*
 * Second training mission. Start sets the bunker's life to a configured ratio; on scene ready it
 * shows the new-weapon text and the double-slide popup, then spawns one practice target per list
 * entry, and ExtraUpdate moves on once none of them is alive. Air support then starts, and the
 * next notAnyoneLeft shows its text and waits the mission's durationBeforeFinalWave. Four crates
 * are then taught one at a time through _indexInTutoCrates. A final popup and text lead to the
 * conclusion scene 10 s later.
 */
using System.Collections.Generic;
using UnityEngine;
using static Utils;

public class TutoSecondMission : TutoManager
{
	#region Unity Serialize Fields

	[SerializeField]
	private HittableTarget _targetPrefab;
	[SerializeField]
	private List<TargetInfo> _targets;
    [SerializeField]
    private float _bunkerStartHitPointRatio;

    [SerializeField]
	private NarrativeTextInfo _narrativeTextNewWeapon;
	[SerializeField]
	private float _timeBeforeTutoDoubleSlide;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextTutoNapalm;
	[SerializeField]
	private PopupTutoBFF _popupTutoDoubleSlide;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextWellDoneNapalm;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextAirSupport;

    [SerializeField]
    private float _crateHighlightedZoneSize;
    [SerializeField]
	private NarrativeTextInfo _narrativeTextCrateHealth;
	[SerializeField]
	private PopupTutoBFF _popupTutoCrateHealth;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextCrateDollar;
	[SerializeField]
	private PopupTutoBFF _popupTutoCrateDollar;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextCrateAmmo;
	[SerializeField]
	private PopupTutoBFF _popupTutoCrateAmmo;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextCrateGolden;
	[SerializeField]
    private PopupTutoBFF _popupTutoCrateGolden;
    [SerializeField]
    private PopupTutoBFF _popupTutoWarGoodies;
    [SerializeField]
    private NarrativeTextInfo _narrativeTextLastEnnemies;
    #endregion Unity Serialize Fields

    [System.Serializable]
	private class TargetInfo
	{
		[HideInInspector]
		public HittableTarget localTarget;
	}

	private SceneDownlight.Pastille 				   _pastille;
	private	bool							_waitingTargetsToDie;
	private	float							_timer;
	/// <summary>
	/// _tutoCrates stays null until the first crate step builds it; _indexInTutoCrates walks
	/// through it from 0 and _nbTutoCrates holds its length.
	/// </summary>
	private	int								_nbTutoCrates;
	private	TutoCrate[]						_tutoCrates;
	private	int								_indexInTutoCrates;
	private	SceneDownlight.Pastille _thePastille;
	private	bool							_displayFakeBrief;

	/// <summary>
	/// Pairs one spawned crate with the popup and narrative that teach it.
	/// </summary>
	private	class TutoCrate
	{
		public	GameObject					crate;
		public	PopupTutoBFF                popup;
		public	NarrativeTextInfo			narrative;

		public	TutoCrate(GameObject crate, PopupTutoBFF popup, NarrativeTextInfo narrative)
		{
			this.crate		= crate;
			this.popup		= popup;
			this.narrative  = narrative;
		}
	}

	public bool DisplayFakeBrief
    {
		get
		{
			return this._displayFakeBrief;
		}
		private set
        {
			this._displayFakeBrief = value;
        }
    }

	protected override void ExtraDestroy()
	{
		InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
		InGameScene.BunkerDied -= this.HideNarrative;
	}

	protected override void ExtraStart()
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetBunkerAccessor().ResurectWithRatio(this._bunkerStartHitPointRatio);
		this.WhenSceneIsReady(this.SceneIsReady);
	}

	private void HideNarrative(bool bVictory, WaveManager.MissionDescription missionDescription)
	{
		this.HideNarrativeText();
	}

	private void SceneIsReady()
	{
		// Detaches itself so a later ready event does not restart the lesson; BunkerDied hides the
		// text if the bunker is destroyed.
		InGameScene.SceneIsReadyEvent   -= this.SceneIsReady;

		InGameScene.BunkerDied		  += this.HideNarrative;
		this.DisplayNarrativeNewWeapon();
	}

	private void DisplayNarrativeNewWeapon()
	{
		this.DisplayNarrativeText(this._narrativeTextNewWeapon, "the new napalm");
        this.Wait(this._timeBeforeTutoDoubleSlide, this.DisplayPopupTutoDoubleSlide);
    }

	private void DisplayPopupTutoDoubleSlide()
	{
		this.DisplayPopup(this._popupTutoDoubleSlide, DisplayNarrativeDoubleSlide);
	}

	private void DisplayNarrativeDoubleSlide()
	{
		this.DisplayNarrativeText(this._narrativeTextTutoNapalm, "changing weapon");
		this.WaitForAllTargetsToBeKilled();
	}

	private void WaitForAllTargetsToBeKilled()
	{
		// The napalm practice targets come from the prefab, one per entry.
		foreach (TargetInfo info in this._targets)
		{
			info.localTarget = Instantiate(this._targetPrefab);
			info.localTarget.Activate();
		}
		// ExtraUpdate checks only entries whose localTarget was filled here.
		this._waitingTargetsToDie = true;
	}

	protected override void ExtraUpdate()
	{
		List<TargetInfo>  targets;
		
		if (this._waitingTargetsToDie)
		{
			// FindAll keeps the targets still alive. An entry whose target is null or destroyed
			// counts as done, so an empty list ends this step on the first check.
			targets = this._targets.FindAll(x => x.localTarget != null && !x.localTarget.IsDead);
			if (targets.Count == 0)
			{
				this._waitingTargetsToDie = false;
				this.DisplayWellDoneNapalm();
			}
		}
	}

	private void DisplayWellDoneNapalm()
    {
		this.DisplayNarrativeText(this._narrativeTextWellDoneNapalm, "just killed the targets");
        this.LaunchAirSupport();
	}

	/// <summary>
	/// Runs on the first notAnyoneLeft after LaunchAirSupport and detaches itself; the crate lesson
	/// starts durationBeforeFinalWave seconds later.
	/// </summary>
	private void DisplayNarrativeAirSupport(Wave sender)
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().notAnyoneLeft -= this.DisplayNarrativeAirSupport;
		WaveManager.MissionDescription	desc =  GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().GetMissionDescription();
		
		this.DisplayNarrativeText(this._narrativeTextAirSupport, "incoming airstrike");
		this.Wait(desc.durationBeforeFinalWave, this.LaunchTutoCrates);
    }

	private void LaunchAirSupport()
    {
		WaveManager.MissionDescription	desc =  GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().GetMissionDescription();

		// The handler is attached whether or not the mission has air support; without air support,
		// only the notAnyoneLeft step follows.
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().notAnyoneLeft += this.DisplayNarrativeAirSupport;
		if (desc.airSupport != null)
			GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().StartAirSupport();
	}

	private void LaunchTutoCrates()
	{
		CrateManager		sBonusSpawner;
		GameObject			goHealth;
		GameObject			goDollar;
		GameObject			goAmmo;
		GameObject			goGolden;

		// All four crates and the pattern bonuses are spawned together on the first call. Later
		// calls, one per crate, reuse the array and only highlight the crate at the current index.
		if (this._tutoCrates == null)
		{
			sBonusSpawner						= GameData.GetInstance().GetInGameSceneAccessor().GetBonusSpawnerAccessor();
			goHealth							= sBonusSpawner.Spawn("crate_heal", Hittable.EKind.E_KIND_ENVIRONMENT);
			goDollar							= sBonusSpawner.Spawn("crate_money", Hittable.EKind.E_KIND_ENVIRONMENT);
			goAmmo								= sBonusSpawner.Spawn("crate_ammo", Hittable.EKind.E_KIND_ENVIRONMENT);
			goGolden							= sBonusSpawner.Spawn("crate_golden", Hittable.EKind.E_KIND_ENVIRONMENT);
			sBonusSpawner.AlsoSpawnBonusFromPattern("bonus_pattern1");
			this._tutoCrates					= new TutoCrate[]
													{
														new TutoCrate(goHealth, this._popupTutoCrateHealth, this._narrativeTextCrateHealth),
														new TutoCrate(goDollar, this._popupTutoCrateDollar, this._narrativeTextCrateDollar),
														new TutoCrate(goAmmo,   this._popupTutoCrateAmmo,   this._narrativeTextCrateAmmo),
														new TutoCrate(goGolden, this._popupTutoCrateGolden, this._narrativeTextCrateGolden)
													};
			this._nbTutoCrates					= this._tutoCrates.Length;
	        this._indexInTutoCrates = 0;
		}
        var crateDownlight = this._tutoCrates[this._indexInTutoCrates].crate.GetComponent<SceneDownlight>();

        if (crateDownlight != null)
            crateDownlight.SetRadius(this._crateHighlightedZoneSize);

        // The marker is emitted where the crate is at this moment and is destroyed when the crate
        // dies.
        this._thePastille = SceneDownlight.Pastille.EmitPastille(this._tutoCrates[this._indexInTutoCrates].crate.transform.position, 0);
		this._thePastille.isUsingMouseClicking = true;

		// The popup waits until the current crate has finished its move; the handler then detaches
		// itself.
		this._tutoCrates[this._indexInTutoCrates].crate.GetComponent<FollowPath>().OnMoveToFinishedEvent += this.CrateMoveTo;
	}

	private void CrateMoveTo()
	{
		this._tutoCrates[this._indexInTutoCrates].crate.GetComponent<FollowPath>().OnMoveToFinishedEvent -= this.CrateMoveTo;
		this.Wait(1.0f, this.CrateTutoDisplayPopup);
	}
	
	private void CrateTutoDisplayPopup()
	{
		this.DisplayPopup(this._tutoCrates[this._indexInTutoCrates].popup, this.CrateTutoDisplayNarrative);
	}
	
	private void CrateTutoDisplayNarrative()
	{
		GameObject	crate = this._tutoCrates[this._indexInTutoCrates].crate;
		// The narrative info is changed in place, so every crate text is shown for 4 s whatever
		// the inspector says.
		this._tutoCrates[this._indexInTutoCrates].narrative.displayDuration = 4.0f;
		this.DisplayNarrativeText(this._tutoCrates[this._indexInTutoCrates].narrative, "Pick crates");
		crate.GetComponent<HittableDestructible>().KilledEvent += this.CrateTutoTheCrateDied;
	}
	
	/// <summary>
	/// Removes the marker and waits 2.5 s; the index only moves on in CrateTutoHandleNextCrate.
	/// </summary>
	private void CrateTutoTheCrateDied(Hittable crate)
	{
		BonusBehavior						sBehavior;

		sBehavior							= crate.GetComponent<BonusBehavior>();
		sBehavior.KilledEvent				-= this.CrateTutoTheCrateDied;
		Destroy(this._thePastille.gameObject);
		this.Wait(2.5f, this.CrateTutoHandleNextCrate);
	}
	
	private void CrateTutoHandleNextCrate()
	{
		// With four crates, indexes 0 to 3 each get the lesson, and reaching 4 moves on to the
		// war-goodies popup.
		++this._indexInTutoCrates;
		if (this._indexInTutoCrates < this._nbTutoCrates)
			this.LaunchTutoCrates();
		else
			this.DisplayPopupTutoWarGoodies();
	}

	private void DisplayPopupTutoWarGoodies()
	{
		this.DisplayPopup(this._popupTutoWarGoodies, this.DisplayNarrativeLastEnnemies);
	}

	private void DisplayNarrativeLastEnnemies()
	{
		this.DisplayNarrativeText(this._narrativeTextLastEnnemies, "200 150 100");
        // The mission-2 flag is cleared here, before the conclusion scene is queued 10 s later.
        ShouldLaunchTutoMission2 = false;
        this.Wait(10f, ()=> GameData.GetFrameworkInstance().FlowSystem.Queue(ESceneList.SCENE_TUTO2_CONCLUSION));
    }

    /// <summary>
    /// The result screen queues the same conclusion scene directly.
    /// </summary>
    public override void ResultScreenAction()
    {
		GameData.GetFrameworkInstance().FlowSystem.Queue(ESceneList.SCENE_TUTO2_CONCLUSION);
	}
}
