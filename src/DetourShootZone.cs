/*
 * Shoot zone that joins the scene's detour shoot zone list when it starts and leaves it when
 * destroyed; each awake overwrites the shared static accessor with a new one.
 */
using UnityEngine;

public class DetourShootZone : ShootZone
{
	#region Unity Callback Functions
	/// <summary>
	/// Static, so every detour shoot zone shares one scene accessor.
	/// </summary>
	private static InGameScene.InGameSceneAccessor _accessor = null;
	
	private void OnDestroy() {
		InGameScene.Instance.DetourShootZoneList.Remove(this);
	}
	
	protected override void ExtraAwake()
	{
		_accessor = InGameScene.Instance.accessor;
	}
	
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}
	
	
	protected override void ExtraStart()
	{
		base.ExtraStart();
		InGameScene.Instance.DetourShootZoneList.Add(this);
	}
	#endregion

}
