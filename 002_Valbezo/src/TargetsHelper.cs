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
	}
	
	#region Unity
	void Awake() {
	}
	#endregion
	
	#region Actions
	
	public void ActivateAndMoveCamera() {
		
	}
	
	private void TargetDied(Hittable obj) {
		
	}
	
	public void Finish() {
	}
	#endregion


	/// <summary>
	/// Every entry must have its localTarget set before this is called, because a null target would
	/// throw here.
	/// </summary>
	private static Func<TargetInfo, bool> _isTargetAlive = delegate(TargetInfo ti) { return !ti.localTarget.IsDead; };
}
