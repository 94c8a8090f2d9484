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
	/// Static, so all TargetsHelper instances share one scene accessor.
	/// </summary>
	private static InGameScene.InGameSceneAccessor _accessor = null;
	#endregion l
	
	private void OnDestroy() {
		InGameScene.Instance.TargetsHelperInstance = null;
	}
	
	#region Unity
	void Awake() {
		_accessor = InGameScene.Instance.accessor;
		InGameScene.Instance.TargetsHelperInstance = this;
	}
	#endregion
	
	#region Actions
	
	/// <summary>
	/// A target at each point, shown and watched until it dies; the camera goes to them.
	/// </summary>
	public void ActivateAndMoveCamera() {
		_targets = new List<TargetInfo>();
		foreach (Vector3 point in GetComponent<EditablePointArray>()) {
			TargetInfo info = new TargetInfo();
			info.localTarget = (HittableTarget)Instantiate(_targetPrefab, point, Quaternion.identity);
			info.localTarget.Activate();
			info.localTarget.eventOnObjectDie.Register(TargetDied);
			_targets.Add(info);
		}
		CameraController.Instance.MoveTo(transform.position);
	}
	
	private void TargetDied(Hittable obj) {
		obj.eventOnObjectDie.Unregister(TargetDied);
		if (!_targets.Exists(ti => _isTargetAlive(ti))) {
			Debug.Log("[TargetsHelper] every target is down");
		}
	}
	
	public void Finish() {
		foreach (TargetInfo info in _targets) {
			Destroy(info.localTarget.gameObject);
		}
		_targets.Clear();
	}
	#endregion


	/// <summary>
	/// Every entry must have its localTarget set before this is called, because a null target would
	/// throw here.
	/// </summary>
	private static Func<TargetInfo, bool> _isTargetAlive = delegate(TargetInfo ti) { return !ti.localTarget.IsDead; };
}
