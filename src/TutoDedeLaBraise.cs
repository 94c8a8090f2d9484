/*
 * Runs a short tutorial on top of the wave manager. On scene ready, unless the static flag is
 * already set, it waits for the time before the first wave plus a configured delay, locks touch
 * input and shows a popup. Dismissing the popup starts the first wave and sets the flag, so later
 * instances skip the popup and advance the waves as soon as the wave manager reports ready. After
 * the second notAnyoneLeft, and on camera moves until the wave manager reports its end, the
 * air-support popup is shown and air support is scheduled. The exit handlers remove the static
 * subscriptions once, guarded by a flag.
 */
using UnityEngine;

public class TutoDedeLaBraise : TutoManager
{
	#region Unity Serialize Fields
	[SerializeField]
	private float _timeBeforePopupTutoDedeLaBraise;
	[SerializeField]
	private AbstractValbezoPopup _popupTutoDedeLaBraise;

	[SerializeField]
	private float _timeToWaitBeforeAirSupportPopup;
	[SerializeField]
	private AbstractValbezoPopup _popupTutoAirSupportIncoming;
	#endregion Unity Serialize Fields

	/// <summary>
	/// Static, so it outlives this component: once the popup has led to the first wave, later
	/// instances skip the popup and rely on SceneIsStarted to call Next.
	/// </summary>
	static private bool _dedeLaBraise = false;

	/// <summary>
	/// Counts notAnyoneLeft notifications after the first wave is launched; it is reset in
	/// ExtraStart and again in LaunchFirstWave.
	/// </summary>
	private int _countNotAnyoneLeft;
	private bool _dedeLaBraiseRegisteredOnExitScene;

	/// <summary>
	/// Takes the same unsubscribe path as a scene exit, so the handlers added in ExtraStart are
	/// also removed when the object is destroyed without that event; the flag keeps the block from
	/// running twice.
	/// </summary>
	protected override void ExtraDestroy()
	{
		this.OnStartExitScene();
	}

	protected override void ExtraStart()
	{
		this.WhenSceneIsReady(this.SceneIsReady);
		// Both static events are subscribed here; their handlers are removed by OnStartExitScene
		// or OnlyOnStartExitScene, whichever runs first.
		WaveManager.SceneIsReadyEvent	       += this.SceneIsStarted;
		InGameScene.StartExitInGameSceneEvent   += this.OnlyOnStartExitScene;
		CameraController.Instance.CameraMovedEvent +=	OnCameraHasMoved;

		this._countNotAnyoneLeft                  =  0;
	}

	private void SceneIsReady()
	{
		if (!_dedeLaBraise)
		{
			// The popup is timed from scene ready: with 3 s before the first wave and a configured
			// 2 s, it appears at 5 s.
			float time	= GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().GetTimeBeforeFirstWave();

			this.Wait(time + this._timeBeforePopupTutoDedeLaBraise, this.DisplayDedeLaBraisePopup);
		}
	}

	private void SceneIsStarted()
	{
		if (_dedeLaBraise)
			GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().Next();
	}

	private void DisplayDedeLaBraisePopup()
	{
		Boot.SetState(ETactileState.E_LOCK); // no input allowed
		this.DisplayPopup(this._popupTutoDedeLaBraise, this.LaunchFirstWave);
	}
	
	private void LaunchFirstWave()
	{
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().notAnyoneLeft += this.NotAnyoneLeft;
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().Next();
		this._countNotAnyoneLeft = 0;
		_dedeLaBraise = true;
		Boot.SetState(ETactileState.E_RUNNING); // input allowed again
	}

	private void NotAnyoneLeft(Wave sender)
	{
		++this._countNotAnyoneLeft;
		// On the second notification the handler detaches and the air-support step begins; any
		// later one only detaches.
		if (this._countNotAnyoneLeft == 2)
		{
			GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().notAnyoneLeft -= this.NotAnyoneLeft;
			this.WaitForNextCharacters();
		}
		else if (this._countNotAnyoneLeft > 2)
		{
			GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().notAnyoneLeft -= this.NotAnyoneLeft;
		}
	}

	private void WaitForNextCharacters()
	{
		// When narrative is hidden at pause, the popup comes after
		// _timeToWaitBeforeAirSupportPopup seconds; otherwise it is shown at once.
		if (!this.shouldHideNarrativeAtPause)
			this.DisplayPopupTutoAirSupportIncoming();
		else
			this.Wait(this._timeToWaitBeforeAirSupportPopup, this.DisplayPopupTutoAirSupportIncoming);
	}


	private void OnCameraHasMoved()
	{
		// When the wave manager reports that the end is near, a camera move completes the task and
		// advances the waves instead of showing the air-support popup.
		if (GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().EndIsNigh())
		{
			GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().TaskComplete();
			GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().Next();
		}
		else
		{
			this.WaitForNextCharacters();
		}
	}

	private void DisplayPopupTutoAirSupportIncoming()
	{
		this.DisplayPopup(this._popupTutoAirSupportIncoming, this.DisplayNarrativeAirSupport);
	}

	private void DisplayNarrativeAirSupport()
	{
		AirSupport airSupport = GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor()
		                                               .GetMissionDescription()
		                                               .airSupport;
		// Without an airSupport entry in the mission description nothing is scheduled; otherwise
		// the call comes at a random time between callGap2.x and callGap2.y.
		if (airSupport != null)
		{
			GameData.GetInstance().GetInGameSceneAccessor().GetMissionManagerAccessor()
			                       .StartAirSupportAtRandomTime(airSupport.callGap2.x, airSupport.callGap2.y, false);
		}
	}

	/// <summary>
	/// Hides the narrative text on every call, but the unsubscribe block runs only once, whichever
	/// of this method or OnlyOnStartExitScene reaches it first.
	/// </summary>
	private void OnStartExitScene()
	{
		this.HideNarrativeText();
		if (this._dedeLaBraiseRegisteredOnExitScene == false)
		{
			this._dedeLaBraiseRegisteredOnExitScene = true;
			InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
			WaveManager.SceneIsReadyEvent -= this.SceneIsStarted;

			InGameScene.StartExitInGameSceneEvent -= this.OnlyOnStartExitScene;
			CameraController.Instance.CameraMovedEvent -= OnCameraHasMoved;
		}
	}

	/// <summary>
	/// Handler for the scene-exit event. It removes itself along with the other handlers and,
	/// unlike OnStartExitScene, leaves the narrative text on screen.
	/// </summary>
	private void OnlyOnStartExitScene()
	{
		if (this._dedeLaBraiseRegisteredOnExitScene == false)
		{
			this._dedeLaBraiseRegisteredOnExitScene = true;
			InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
			WaveManager.SceneIsReadyEvent -= this.SceneIsStarted;

			InGameScene.StartExitInGameSceneEvent -= this.OnlyOnStartExitScene;
			CameraController.Instance.CameraMovedEvent -= OnCameraHasMoved;
		}
	}
}
