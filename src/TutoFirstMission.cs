/*
 * Drives the first training mission as a chain of popups, narrative texts and timed waits, each
 * step handing on to the next through a callback or event handler. After the defend-the-bunker
 * popup and text, it launches the first wave and then reacts to two wave ends in turn: first the
 * rifle text, then the long-press popup. A successful long-press shot starts a timer in
 * ExtraUpdate, which leads to the mortar text, the air-support popup and the last-enemies text. On
 * victory it clears the mission-1 flag and shows a victory text, which is hidden at the next
 * mission-finished call.
 */
using System.Collections.Generic;
using UnityEngine;
using static Utils;

public class TutoFirstMission : TutoManager
{
	#region Unity Serialize Fields

	[SerializeField]
	private HittableTarget _targetPrefab;
	[SerializeField]
	private List<TargetInfo> _targets;

	[SerializeField]
	private PopupTutoBFF _popupTutoDefendBunker;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextDefendBunker;
	[SerializeField]
	private float _timeAfterTutoDefendBunker;
	
	[SerializeField]
	private PopupTutoBFF _popupTutoCameraAndTap;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextFindFirstEnemy;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextMoreEnemiesRifle;
	
	[SerializeField]
	private PopupTutoBFF _popupTutoLongPress;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextLoadLongPress;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextLongPressLoaded;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextLongPressHasHit;
	[SerializeField]
	private float _timeAfterLongPressHit;
	
	[SerializeField]
	private NarrativeTextInfo _narrativeTextMoreEnemiesMortar;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextWellDoneMortar;

	[SerializeField]
	private float _timeBeforeAirSupport;
	[SerializeField]
	private PopupTutoBFF _popupTutoAirSupportIncoming;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextAirSupport;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextLastEnemies;

	[SerializeField]
	private NarrativeTextInfo _narrativeTextVictory;
	
	#endregion Unity Serialize Fields

	[System.Serializable]
	private class TargetInfo
	{
		[HideInInspector]
		public HittableTarget localTarget;
	}

	private bool	                                   shouldProcessVictory;
	private SceneDownlight.Pastille 				   _pastille;

	/// <summary>
	/// _timer counts seconds after a successful long-press shot while _updateTimer is set;
	/// ExtraUpdate compares it with _timeAfterLongPressHit.
	/// </summary>
	private float _timer = 0.0f;
	private bool _updateTimer = false;

	/// <summary>
	/// Removes this tutorial's handlers from the static scene and wave-manager events, so a
	/// destroyed instance is not called back.
	/// </summary>
	protected override void ExtraDestroy()
	{
		InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
		WaveManager.MissionHasFinishedEvent -= this.HandleMissionHasFinished;
		WaveManager.MissionHasFinishedEvent -= this.HideNarrativeVictory;
	}

	protected override void ExtraStart()
	{
		// Beginning
		this.WhenSceneIsReady(this.SceneIsReady);
	}

	private void SceneIsReady()
	{
		this.DisplayPopupDefendBunker();
	}
	
	private void DisplayPopupDefendBunker()
	{
		this.DisplayPopup(this._popupTutoDefendBunker, DisplayNarrativeDefendBunker);
	}
	
	private void DisplayNarrativeDefendBunker()
	{
		this.DisplayNarrativeText(this._narrativeTextDefendBunker, "TutoFirstMission - Defend the bunker");
		this.Wait(this._timeAfterTutoDefendBunker, LaunchFirstWave);
	}
	
	private void LaunchFirstWave()
	{
		// Next launches the first wave, and the camera-and-tap popup is shown right away while
		// that wave runs.
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().Next();
		this.DisplayPopupTutoCameraAndTap();
	}
	
	private void DisplayPopupTutoCameraAndTap()
	{
		this.DisplayPopup(this._popupTutoCameraAndTap, this.DisplayNarrativeFindFirstEnemy);
	}
	
	private void DisplayNarrativeFindFirstEnemy()
	{
		this.DisplayNarrativeText(this._narrativeTextFindFirstEnemy, "TutoFirstMission - Find the first enemy");
		// Each wave-end handler detaches itself before the next one attaches, so each step reacts
		// to exactly one wave end, in order.
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().OnWaveEndEvent += this.DisplayNarrativeMoreEnemiesRifle;
	}
	
	private void DisplayNarrativeMoreEnemiesRifle(Wave sender)
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().OnWaveEndEvent -= this.DisplayNarrativeMoreEnemiesRifle;
		this.DisplayNarrativeText(this._narrativeTextMoreEnemiesRifle, "TutoFirstMission - More enemies for rifle");
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().OnWaveEndEvent += this.DisplayPopupTutoLongPress;
	}
	
	private void DisplayPopupTutoLongPress(Wave sender)
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().OnWaveEndEvent -= this.DisplayPopupTutoLongPress;
		this.DisplayPopup(this._popupTutoLongPress, this.DisplayNarrativeLoadLongPress);
	}
	
	private void DisplayNarrativeLoadLongPress()
	{
		// Hides any text first, because this step runs again after a cancelled long press.
		this.HideNarrativeText();
		this.DisplayNarrativeText(this._narrativeTextLoadLongPress, "TutoFirstMission - Load the longpress");

		// The shoot handlers are attached to the projectile that is current at this moment.
		var projectile = GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().GetCurrentProjectile();
		projectile.ShootTriggeredEvent  += this.LongPressShoot;
		projectile.ShootCanceledEvent   += this.LongPressCanceled;
	}
	
	private void DisplayNarrativeLongPressLoaded()
	{
		this.DisplayNarrativeText(this._narrativeTextLongPressLoaded, "TutoFirstMission - Longpress loaded");
	}

	/// <summary>
	/// Only a successful shot counts: it shows the loaded text and restarts the ExtraUpdate timer
	/// from zero. An unsuccessful shot leaves the step as it is.
	/// </summary>
	private void LongPressShoot(bool successfullShot)
	{
		if (successfullShot)
		{
			DisplayNarrativeLongPressLoaded();
			this._timer = 0.0f;
			this._updateTimer = true;
		}
	}
	/// <summary>
	/// A cancelled long press detaches both handlers and then reruns the load step, which attaches
	/// them again, so they are not attached twice.
	/// </summary>
	private void LongPressCanceled()
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().GetCurrentProjectile().ShootTriggeredEvent -= this.LongPressShoot;
		GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().GetCurrentProjectile().ShootCanceledEvent  -= this.LongPressCanceled;
		this.DisplayNarrativeLoadLongPress();
	}
	
	/// <summary>
	/// Detaches the shoot handlers so later shots do not restart the timer, then waits
	/// _timeAfterLongPressHit again before the mortar text. With a value of 2, the mortar text
	/// comes about 4 s after the successful shot: 2 s on the timer plus 2 s of Wait.
	/// </summary>
	private void LongPressHit()
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().GetCurrentProjectile().ShootTriggeredEvent -= this.LongPressShoot;
		GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().GetCurrentProjectile().ShootCanceledEvent -= this.LongPressCanceled;
		this.DisplayNarrativeText(this._narrativeTextLongPressHasHit, "TutoFirstMission - Long press hit");
		
		this.Wait(this._timeAfterLongPressHit, this.DisplayNarrativeMoreEnemiesMortar);
	}

    /// <summary>
    /// Runs every frame after the base wait. The flag is cleared before LongPressHit, so it fires
    /// once for each successful shot.
    /// </summary>
    protected override void ExtraUpdate()
    {
        if (this._updateTimer)
        {
			this._timer += Time.deltaTime;
			if(this._timer >= this._timeAfterLongPressHit)
			{
				this._updateTimer = false;

				this.LongPressHit();
			}
        }
    }
	private void DisplayNarrativeMoreEnemiesMortar()
	{
		this.DisplayNarrativeText(this._narrativeTextMoreEnemiesMortar, "TutoFirstMission - More enemies for mortar");
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().OnWaveEndEvent += this.DisplayNarrativeWellDoneMortar;
	}
	private void DisplayNarrativeWellDoneMortar(Wave sender)
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().OnWaveEndEvent -= this.DisplayNarrativeWellDoneMortar;
		// With narrative hidden at pause the well-done text is skipped.
		if (this.shouldHideNarrativeAtPause == true)
			this.Wait(this._timeBeforeAirSupport, this.DisplayPopupTutoAirSupportIncoming);
		else
		{
			this.DisplayNarrativeText(this._narrativeTextWellDoneMortar, "TutoFirstMission - Well done mortar");
			this.Wait(this._timeBeforeAirSupport, this.DisplayPopupTutoAirSupportIncoming);
		}
	}
	
	private void DisplayPopupTutoAirSupportIncoming()
	{
		this.DisplayPopup(this._popupTutoAirSupportIncoming, this.DisplayNarrativeAirSupport);
	}
	
	private void DisplayNarrativeAirSupport()
	{
		this.DisplayNarrativeText(this._narrativeTextAirSupport, "TutoFirstMission - Air support");
		// Here the step waits for notAnyoneLeft rather than a wave end; the handler detaches
		// itself, so the last-enemies text is shown once.
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().notAnyoneLeft += this.DisplayNarrativeLastEnemies;
	}
	
	private void DisplayNarrativeLastEnemies(Wave sender)
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().notAnyoneLeft -= this.DisplayNarrativeLastEnemies;
		this.DisplayNarrativeText(this._narrativeTextLastEnemies, "TutoFirstMission - Last enemies");
		// The mission-finished handler is attached only at this last step.
		GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().OnMissionHasFinishedDelegate += this.HandleMissionHasFinished;
	}

	/// <summary>
	/// A defeat does nothing here; a victory waits 1 s before the victory text.
	/// </summary>
	private void HandleMissionHasFinished(bool bVictory, WaveManager.MissionDescription missionDescription)
	{
		if (bVictory)
		{
			// The first training mission is done: it is not launched again.
			ShouldLaunchTutoMission1 = false;
			this.Wait(1, DisplayNarrativeVictory);
		}
	}
	
	private void DisplayNarrativeVictory()
	{
        this.DisplayNarrativeText(this._narrativeTextVictory, "TutoFirstMission - Victory");
		// Adds a second mission-finished handler, which hides the victory text the next time the
		// delegate is raised.
		GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().OnMissionHasFinishedDelegate += this.HideNarrativeVictory;
	}
	
	private void HideNarrativeVictory(bool bVictory, WaveManager.MissionDescription missionDescription)
	{
		this.HideNarrativeText();
    }

    /// <summary>
    /// The result screen attaches the victory handler again only when the current mission number is
    /// 2.
    /// </summary>
    public override void ResultScreenAction()
    {
		if (GameData.GetInstance().GetCurrentMission() == 2)
        {
            GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor().OnMissionHasFinishedDelegate += HandleMissionHasFinished;
        }
    }
}
