using UnityEngine;

public class DetourShootZone : ShootZone
{
	#region Unity Callback Functions
	/// <summary>
	/// Static, so every detour shoot zone shares one scene accessor.
	/// </summary>
	private static InGameScene.InGameSceneAccessor _accessor = null;
	
	private void OnDestroy() {
	}
	
	protected override void ExtraAwake()
	{
		
	}
	
	
	private void OnDrawGizmos()
	{
		
	}
	
	
	protected override void ExtraStart()
	{
		
	}
	#endregion

}
