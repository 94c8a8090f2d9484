using UnityEngine;

/// <summary>
/// Helpers for placing waves on a scaled map.
/// </summary>
public static class WaveToolBox
{
	public static Vector3 ApplyScaleToPosition(Vector3 position, float mapScale)
	{
		return position * mapScale;
	}
}
