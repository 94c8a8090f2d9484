using UnityEngine;

public class RescueTeam : MonoBehaviour
{
	/// <summary>
	/// Play records the current fog settings and starts the timer over the arrival duration. Stop
	/// restarts the same timer over the end duration.
	/// </summary>
	[System.Serializable]
	class FogInfo
	{
		[SerializeField]
		private float _fogDensity;
		[SerializeField]
		private float _arrivalDuration;
		[SerializeField]
		private float _endDuration;

		private GameplayTimer _timer;
		private bool _arriving;
		private bool _departing;
		private float _oldFogDensity;
		private bool _oldFog;
		
		public void Play()
		{
			// These are captured on every Play, so a second Play without Stop overwrites them with
			// whatever fog is current.
			_oldFogDensity = RenderSettings.fogDensity;
			_oldFog = RenderSettings.fog;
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

	static InGameScene.InGameSceneAccessor _accessor = null;
	
	[SerializeField]
	private FogInfo _fog;

	private void OnDestroy()
	{
	}

	private void Awake()
	{
		// The static field is reassigned by every instance's Awake.
		_accessor = InGameScene.Instance.accessor;
	}

	private void Update()
	{
	}
	
	public void LaunchFx()
	{
		_fog.Play();
	}
	
	public void StopFx()
	{
		_fog.Stop();
	}

	/// <summary>
	/// Hides (or shows) the scene's rescue team; instant skips the fog transition.
	/// </summary>
	public static void Hide(bool hide, bool instant = false)
	{
		throw new System.NotImplementedException();
	}
	
	private void DisableXenonRendering( GameObject p )
	{
		p.renderer.enabled = false;
	}
}
