/*
 * Pauses and resumes an Animation attached to a GameObject chosen in the inspector. It also reacts
 * to the start of a scene exit, and has OnDestroy for teardown. A private flag records whether it
 * has registered for the exit-scene notice, which tells the Start and OnDestroy paths what to
 * undo.
 */
using System.Collections.Generic;
using UnityEngine;

// *************************************************************************************************
// class AnimationPauser
// ------------------------------
//
// Assumptions you should be aware of:
// - This class is still in an early phase of developpment. All things said here will happen
// 
// Proposed methodology
// - 1st phase: Prototyping (*)
// - 2nd phase: Extentions & optimizations
// - 3rd phase: release
// 
// (*) Current state
//    
// *************************************************************************************************
public class AnimationPauser : MonoBehaviour
{
	// ***********************************************************************************************
	// Public methods and Accessors
	// ***********************************************************************************************
	// ***********************************************************************************************
	// Private methods and Accessors
	// ***********************************************************************************************
	[SerializeField]
	private GameObject _animationObject;
	/// <summary>
	/// Private and not serialized, so it never appears in the inspector. Only the GameObject in
	/// _animationObject is set there.
	/// </summary>
	private Animation _animationComponent;
	/// <summary>
	/// Records whether the exit-scene registration happened, so teardown can tell whether there is
	/// anything to remove.
	/// </summary>
	private bool _registeredOnExitScene;
	/// <summary>
	/// Each state's speed from before the pause, given back on resume.
	/// </summary>
	private Dictionary<AnimationState, float> _speedsBeforePause = new Dictionary<AnimationState, float>();
	// ***********************************************************************************************
	// Unity processes
	// ***********************************************************************************************
	
	// ***********************************************************************************************
	void OnDestroy ()
	{
		if (_registeredOnExitScene)
		{
			OnStartExitScene();
		}
	}
	
	// ***********************************************************************************************
	void Start ()
	{
		_animationComponent = _animationObject.GetComponent<Animation>();
		InGameScene.PauseEvent += OnPause;
		InGameScene.ResumeEvent += OnResume;
		InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
		_registeredOnExitScene = true;
	}
	
	// ***********************************************************************************************
	void OnStartExitScene ()
	{
		InGameScene.PauseEvent -= OnPause;
		InGameScene.ResumeEvent -= OnResume;
		InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
		_registeredOnExitScene = false;
	}

	/// <summary>
	/// Takes no arguments. OnResume below is its counterpart.
	/// </summary>
	void OnPause ()
	{
		foreach (AnimationState state in _animationComponent)
		{
			if (!_speedsBeforePause.ContainsKey(state))
			{
				_speedsBeforePause[state] = state.speed;
			}
			state.speed = 0f;
		}
	}
	
	void OnResume ()
	{
		foreach (KeyValuePair<AnimationState, float> speed in _speedsBeforePause)
		{
			speed.Key.speed = speed.Value;
		}
		_speedsBeforePause.Clear();
	}
	
	// ***********************************************************************************************
}
