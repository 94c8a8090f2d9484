/*
 * Registers itself as the scene's rescue team and fades the scene fog in and out while its effect
 * plays. LaunchFx saves the current fog settings, turns fog on and thickens it over the arrival
 * time. StopFx thins it back over the end time and then restores the old fog flag. The static Hide
 * toggles the team's renderers and starts or stops the effect only when that changes the playing
 * state.
 */
using UnityEngine;

public class RescueTeam : MonoBehaviour
{
	[System.Serializable]
	class FogInfo
	{
		[SerializeField]
		private float _fogDensity;
		[SerializeField]
		private float _arrivalDuration;
		[SerializeField]
		private float _endDuration;

		/// <summary>
		/// FogInfo.Update ticks this timer from the component's Update, and each tick passes Fade a
		/// ratio.
		/// </summary>
		private GameplayTimer _timer = new GameplayTimer();
		private bool _arriving;
		private bool _departing;
		private float _oldFogDensity;
		private bool _oldFog;

		public FogInfo()
		{
			_timer.onTick = Fade;
		}

		/// <summary>
		/// The fog thickens while arriving and thins back while departing, then the old fog returns.
		/// </summary>
		private void Fade(float ratio)
		{
			// Departing lerps from the configured density, not the current one, so a stop during
			// arrival starts from the full density.
			RenderSettings.fogDensity = _arriving ? Mathf.Lerp(_oldFogDensity, _fogDensity, ratio) : Mathf.Lerp(_fogDensity, _oldFogDensity, ratio);
			if (_departing && ratio >= 1f)
			{
				RenderSettings.fog = _oldFog;
				_departing = false;
			}
		}

		public void Update()
		{
			_timer.Tick();
		}
		
		public void Play()
		{
			_oldFogDensity = RenderSettings.fogDensity;
			_oldFog = RenderSettings.fog;
			RenderSettings.fog = true;
			_timer.Start(_arrivalDuration);
			
			_arriving = true;
			_departing = false;
		}
		
		public void Stop()
		{
			_timer.Start(_endDuration);
			
			_arriving = false;
			_departing = true;
		}
	}

    bool playing = false;
    bool finishPlaying = false;

	/// <summary>
	/// Static; each Awake overwrites it with the scene's accessor, and OnDestroy dismisses it.
	/// </summary>
	static InGameScene.InGameSceneAccessor _accessor = null;
	
	[SerializeField]
	private FogInfo _fog;

	private void OnDestroy()
	{
		_accessor.DismissAccessor();
	}

	private void Awake()
	{
		_accessor = InGameScene.Instance.accessor;
		InGameScene.Instance.RescueTeamInstance = this;
	}

	private void Update()
	{
		_fog.Update();
	}
	
	public void LaunchFx()
	{
		playing = true;
		_fog.Play();
	}
	
	public void StopFx()
	{
		playing = false;
		_fog.Stop();
	}

	/// <summary>
	/// Hides (or shows) the scene's rescue team; instant skips the fog transition.
	/// </summary>
	public static void Hide(bool hide, bool instant = false)
	{
		RescueTeam rescueTeam = InGameScene.Instance.RescueTeamInstance;
		foreach (Renderer renderer in rescueTeam.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = !hide;
		}
		// Only a change of state acts: hiding while playing stops the effect, and showing while
		// stopped launches it. With instant set, only the renderers change and the playing state
		// stays as it was.
		if (!instant && hide == rescueTeam.playing)
		{
			if (hide)
			{
				rescueTeam.StopFx();
			}
			else
			{
				rescueTeam.LaunchFx();
			}
		}
	}
	
	private void DisableXenonRendering( GameObject p )
	{
		p.renderer.enabled = false;
	}
}
