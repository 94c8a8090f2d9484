using UnityEngine;
using System;

public partial class DotTriggersAreaEffect : PowerAreaEffect
{
	public TriggersAreaDetection areaDetection;

	private float _burningTime;
	private float _dotEffectInterval;
	GameplayLoopTimer gameplayLoopTimer;
	GameplayTimer gameplayTimer;

	[HideInInspector]
	public GameplayTimer timerForFx;

	/// <summary>
	/// Guard for destoyed vfx
	/// </summary>
	private bool _registeredOnExitScene = false;

	/// <summary>
	/// Safe exit destroy
	/// </summary>
	private void OnDestroy()
	{
		// Unregisters once Start has registered, so a destroyed effect is not called on exit.
		if(_registeredOnExitScene)
		{
			InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
			_registeredOnExitScene = false;
		}

		// Clearing both events drops every feedback subscriber.
		if(null != beginFeedback)
		{
			beginFeedback = null;
		}
		if(null != endFeedback)
		{
			endFeedback = null;
		}
	}

	public float BurningTime
	{
		set
		{
			_burningTime = value;
		}
	}

	public float DotEffectInterval
	{
		set
		{
			_dotEffectInterval = value;
		}
	}

	/// <summary>
	/// How feedback is been shown
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="vPos"></param>
	public delegate void FeedbackEventHandler(DotTriggersAreaEffect sender, Vector3 vPos);
	public event FeedbackEventHandler beginFeedback;
	private void BeginFeedback(Vector3 vPos)
	{
		if(beginFeedback != null)
		{
			beginFeedback(this, vPos);
		}
	}
	/// <summary>
	/// How feedback is been hidden
	/// </summary>
	public event FeedbackEventHandler endFeedback;
	private void EndFeedback()
	{
		if(endFeedback != null)
		{
			// End feedback reports the effect's position at the time it ends.
			endFeedback(this, transform.position);
		}
	}

	/// <summary>
	/// Nothing burns until StartAreaEffect.
	/// </summary>
	void Awake()
	{
		enabled = false;
	}

	void Start()
	{
		InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
		_registeredOnExitScene = true;
	}

	public override void StartAreaEffect()
	{
		enabled = true;
		gameplayTimer = null;
		StartTimers();
		BeginFeedback(transform.position);
		areaDetection.StartTrigger();
			
		// Damage over time never interrupts the target's action. The flag is cleared on the shared
		// properties.
		if (gameplayEffect is PowerDamage)
		{
			gameplayEffect.damageProperties.stunInterruptAction = false;
		}
	}

	private void End()
	{
		StopTimers();

		EndFeedback();

		areaDetection.StopTrigger();

		gameplayLoopTimer = null;
		enabled = false;
		EndEvent(gameObject);
	}

	public override void StopAreaEffect()
	{
		End();
	}

	void Tick()
	{
		// Each tick hits what the zone holds now.
		Detect(areaDetection);
	}

	protected virtual void Detect(TriggersAreaDetection sender)
	{
		foreach (Hittable hittable in sender.Detect())
		{
			if (null != hittable)
				gameplayEffect.DoEffect(hittable, 1);
		}
	}

	void Update()
	{
		// While paused, nothing advances and End is never reached.
		if(InGameScene.Instance.isPaused)
		{
		}
		else if(null != gameplayLoopTimer)
		{
			gameplayLoopTimer.UpdateStep(Time.deltaTime);
			gameplayTimer.Tick();
		}
		else
		{
			// With no loop timer, the effect ends on the first unpaused Update.
			End();
			return;
		}
	}

	private void OnStartExitScene()
	{
		_registeredOnExitScene = true;
	}

	public void OnPause()
	{
		// Pausing stops the timers. OnResume starts them again.
		StopTimers();
	}

	public void OnResume()
	{
		StartTimers();
	}

	/// <summary>
	/// Starts the burn for _burningTime with a tick every _dotEffectInterval.
	/// </summary>
	private void StartTimers()
	{
		if (null == gameplayTimer)
		{
			gameplayTimer = new GameplayTimer(_burningTime, End);
			gameplayLoopTimer = new GameplayLoopTimer(_dotEffectInterval, Tick);
			gameplayTimer.ResetTimer();
			gameplayLoopTimer.ResetTimer();
		}
		else
		{
			gameplayTimer.StartTimer();
			gameplayLoopTimer.StartTimer();
		}
	}

	private void StopTimers()
	{
		gameplayTimer.Stop();
		gameplayLoopTimer.Stop();
	}
}
