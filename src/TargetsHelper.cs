/*
 * Runs a target-shooting step. ActivateAndMoveCamera places a target with a lit pastille at each
 * point of the attached EditablePointArray and moves the camera to their middle. Each target's
 * death fades its pastille out. When no target is left alive, Finish removes the pastilles of live
 * targets and destroys every target after a delay. Awake registers the helper with InGameScene and
 * takes an accessor, which OnDestroy dismisses.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(EditablePointArray))]
public class TargetsHelper : MonoBehaviour
{
	#region serialized variables
	[Serializable]
	private class TargetInfo
	{
		[HideInInspector]
		public HittableTarget localTarget;
		
		[HideInInspector]
		public SceneDownlight.Pastille pastille;
	}
	
	[SerializeField]
	private HittableTarget _targetPrefab;
	private List<TargetInfo> _targets = null;
	/// <summary>
	/// Static: shared by every TargetsHelper, and each Awake replaces it.
	/// </summary>
	private static InGameScene.InGameSceneAccessor _accessor = null;
	#endregion l
	
	private void OnDestroy() {
		_accessor.DismissAccessor();
	}
	
	#region Unity
	void Awake() {
		_accessor = InGameScene.Instance.accessor;
		InGameScene.Instance.TargetsHelperInstance = this;
	}
	#endregion
	
	#region Actions
	
	// A target with a lit pastille at each point; the camera goes to their middle.
	public void ActivateAndMoveCamera() {
		_targets = new List<TargetInfo>();
		Vector3 middle = Vector3.zero;
		foreach (Vector3 point in GetComponent<EditablePointArray>()) {
			TargetInfo info = new TargetInfo();
			info.localTarget = Instantiate(_targetPrefab, point, Quaternion.identity);
			info.localTarget.Activate();
			info.localTarget.eventOnObjectDie.Register(TargetDied);
			info.pastille = SceneDownlight.Pastille.EmitPastille(point, 0);
			_targets.Add(info);
			middle += point;
		}
		// The camera target is the mean of the points: (0,0,0) and (4,0,2) give (2,0,1).
		CameraController.Instance.MoveTo(middle / _targets.Count);
	}
	
	private void TargetDied(Hittable target) {
		// The target must be in _targets.
		SceneDownlight.Instance.RemovePastilleWithFade(_targets.Find(ti => ti.localTarget == target).pastille);
		if (!_targets.Exists(ti => _isTargetAlive(ti))) {
			Finish();
		}
	}
	
	public void Finish() {
		// _targets must already have been filled by ActivateAndMoveCamera. A dead target's
		// pastille is already fading out, so only the pastilles of live targets are removed at
		// once; every target object is destroyed after kRemoveDelay.
		foreach (TargetInfo info in _targets) {
			if (!info.localTarget.IsDead) {
				SceneDownlight.Instance.RemovePastille(info.pastille);
			}
			Destroy(info.localTarget.gameObject, kRemoveDelay);
		}
		_targets.Clear();
	}

	// Lets the last death effect and pastille fade play out.
	private const float kRemoveDelay = 1f;
	#endregion


	private static Func<TargetInfo, bool> _isTargetAlive = delegate(TargetInfo ti) { return !ti.localTarget.IsDead; };
}
