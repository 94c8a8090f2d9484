/*
 * Abstract base for the tutorial scripts. It owns one reusable narrative text, a single timer with
 * one callback and a single popup-dismiss callback, and forwards the Unity lifecycle to virtual
 * Extra hooks. Start resets this state, calls ExtraStart and then subscribes to the pause, resume
 * and exit events; Update advances the timer before calling ExtraUpdate. Subclasses chain their
 * steps through Wait, DisplayPopup and event handlers, so a new wait or popup replaces the one
 * pending. The static properties read and write tutorial flags stored in GameData.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

using DG.Tweening;
using static InGameScene;
using BrireNo.Core.Framework.Event;

public abstract class TutoManager : MonoBehaviour 
{
	#region Unity Serialize Fields
	[SerializeField]
	private NarrativeText _narrativeTextPrefab;

	#endregion Unity Serialize Fields

	private NarrativeText                                _localNarrativeText;
	private	bool									_waiting;
	private	float									_waitingTimeAccu;
	private	float									_waitingTime;
	private	System.Action							_waitingCallback;
	private	System.Action							_popupDismissedCallback;
	[HideInInspector]
	public bool                                     shouldHideNarrativeAtPause;
	private	bool									_wasDisplayingNarrative;
	private bool                                    _registeredOnExitScene;

	/// <summary>
	/// Static cache of the in-game scene accessor, assigned again in every Start.
	/// </summary>
	static private InGameScene.InGameSceneAccessor  _accessor            = null;
	
	#region properties
	/// <summary>
	/// Reads and writes through GameData, so the value outlives this component; only subclasses can
	/// set it.
	/// </summary>
	static public bool ShouldLaunchTutoMission1
	{
		protected set
		{
			GameData.GetInstance().launchTutoMission1 = value;
		}
		get
		{
			return GameData.GetInstance().launchTutoMission1;
		}
	}

	static public bool ShouldLaunchTutoMission2
	{
		protected set
		{
			GameData.GetInstance().launchTutoMission2 = value;
		}
		get
		{
			return GameData.GetInstance().launchTutoMission2;
		}
	}

	/// <summary>
	/// Write-only: it stores the tank-upgrade tutorial flag in GameData.
	/// </summary>
	static public bool ShouldDisplayTutoUpgrade
	{
		set
		{
			GameData.GetInstance().displayTutoUpgradingTank = value;
		}
	}
	#endregion properties

	/// <summary>
	/// ExtraDestroy runs here and also at scene exit, so a subclass override can be called twice
	/// and has to cope with that.
	/// </summary>
	private void OnDestroy()
	{
		this.ExtraDestroy();
		InGameScene.PauseEvent -= this.OnPause;
		InGameScene.ResumeEvent -= this.OnResume;
		InGameScene.StartExitInGameSceneEvent -= this.OnStartExitInGameScene;
	}

	private void Awake()
	{
		// The current tutorial, which the result screen hands its action to.
		InGameScene.Instance.TutoManagerInstance = this;
	}

	// Use this for initialization
	void Start ()
	{
		//Caching
		_accessor = GameData.GetInstance().GetInGameSceneAccessor();
		
		//Local
		this._waiting				     = false;
		this._waitingTimeAccu		     = 0;
		this._waitingTime			     = 0;
		this._waitingCallback		     = null;
		this._popupDismissedCallback     = null;
		this._wasDisplayingNarrative     = false;
		// shouldHideNarrativeAtPause is cleared before ExtraStart, so a subclass that sets it in
		// ExtraStart keeps its value.
		this.shouldHideNarrativeAtPause  = false;

		//Exported
		this.ExtraStart();
		// Pause, resume and exit are subscribed after ExtraStart has run.
		InGameScene.PauseEvent += this.OnPause;
		InGameScene.ResumeEvent += this.OnResume;
		InGameScene.StartExitInGameSceneEvent += OnStartExitInGameScene;
	}
		
	// Update is called once per frame
	void Update()
	{
		if (this._waiting)
		{
			this._waitingTimeAccu += Time.deltaTime;
			// The wait fields are cleared before the callback runs, so a callback that calls Wait
			// starts a fresh wait instead of having it wiped. A 2 s wait ends on the first frame
			// where the summed deltaTime reaches 2.
			if (this._waitingTimeAccu >= this._waitingTime)
			{
				this._waiting		 = false;	
				this._waitingTimeAccu= 0;
				this._waitingTime	 = 0;
				this._waitingCallback();
			}
		}
		this.ExtraUpdate();
	}

	protected virtual void ExtraUpdate()
	{

	}


	/// <summary>
	/// Hides the narrative only when shouldHideNarrativeAtPause is set. It records whether the text
	/// was active, so OnResume shows it again only in that case.
	/// </summary>
	private void OnPause()
	{
		if (this._localNarrativeText != null)
		{
			if (this.shouldHideNarrativeAtPause)
			{
				this._wasDisplayingNarrative = this._localNarrativeText.gameObject.activeSelf;
				this._localNarrativeText.gameObject.SetActive(false);
			}
		}
	}

	private void OnResume()
	{
		if (this._localNarrativeText != null)
		{
			if (this._wasDisplayingNarrative)
			{
				this._localNarrativeText.gameObject.SetActive(true);
				this._wasDisplayingNarrative = false;
			}
		}
	}

	/// <summary>
	/// Scene exit runs the subclass cleanup and drops pause and resume; the exit handler itself is
	/// removed only in OnDestroy.
	/// </summary>
	private void OnStartExitInGameScene()
	{
		this.ExtraDestroy();
		InGameScene.PauseEvent -= this.OnPause;
		InGameScene.ResumeEvent -= this.OnResume;
	}

	/// <summary>
	/// A tutorial made after the scene got ready (opened later, or started after the spawn points)
	/// takes its ready step at once.
	/// </summary>
	protected void WhenSceneIsReady(InGameScene.func sceneIsReady)
	{
		if (InGameScene.IsSceneReady)
			sceneIsReady();
		else
			InGameScene.SceneIsReadyEvent += sceneIsReady;
	}

	protected virtual void ExtraStart()
    {
    }

    protected virtual void ExtraDestroy()
    {
    }

	public virtual void ResultScreenAction()
	{
	}

	/// <summary>
	/// Only one wait can be pending: a new call replaces the callback and restarts the count from
	/// zero.
	/// </summary>
	protected void Wait(float time, System.Action waitingCallback)
	{
		this._waiting		 = true;
		this._waitingTimeAccu= 0;
		this._waitingTime	 = time;
		this._waitingCallback= waitingCallback;
	}

	/// <summary>
	/// Cancels the pending wait without running its callback.
	/// </summary>
	protected void StopWaiting()
	{
		this._waiting		 = false;
		this._waitingTimeAccu= 0;
		this._waitingTime	 = 0;
		this._waitingCallback= null;
	}

	protected void DisplayPopup(AbstractValbezoPopup popup, System.Action popupDismissedCallback)
	{
		// There is a single dismiss slot: a second popup shown before the first is dismissed takes
		// over the callback. The OnDismiss handler is added once however often the popup is shown.
		popup.OnDismiss -= this.PopupHasDisapeared;
		popup.OnDismiss += this.PopupHasDisapeared;
		this._popupDismissedCallback = popupDismissedCallback;
		popup.Show();
	}

	protected void DisplayNarrativeText(NarrativeTextInfo info, string debugLogMessage)
	{
		string	locId;
		// The mouse text id is used only when the info asks for an input-specific text and the
		// config has the scroll wheel on; otherwise locId is used.
		if (!info.useSpecificLocAccordingToInput)
			locId = info.locId;
		else
		{
			bool useScrollWheel					 = GameData.GetInstance().gameConfig.useScrollWheel;
			if (!useScrollWheel)
				locId = info.locId;
			else
				locId = info.specificMouseLocId;
		}
		
		// The narrative text is instantiated on first use and reused after that, so each new text
		// replaces the one on screen.
		if (this._localNarrativeText == null)
			this._localNarrativeText = GameObject.Instantiate(this._narrativeTextPrefab);
		// When duration is false the text is permanent; displayDuration is passed on in both
		// cases.
		this._localNarrativeText.SetIsPermanent(!info.duration);
		this._localNarrativeText.SetDuration(info.displayDuration);
		this._localNarrativeText.SetText(locId);
		this._localNarrativeText.StartAnim();
	}

	protected void HideNarrativeText()
	{
		if (this._localNarrativeText != null)
			this._localNarrativeText.Hide();
	}

	/// <summary>
	/// Runs the callback stored by the latest DisplayPopup, whichever popup was dismissed.
	/// </summary>
	public void PopupHasDisapeared()
	{
		this._popupDismissedCallback();
	}

	#region Interfaces
	[System.Serializable]
	protected class NarrativeTextInfo
	{
		public string   locId;
		public bool     useSpecificLocAccordingToInput;
		public string   specificMouseLocId;
		/// <summary>
		/// When true, the text is timed by displayDuration; when false, it stays on screen.
		/// </summary>
		public bool     duration;
		public float    displayDuration;
	}
	#endregion Interfaces
}
