using UnityEngine;

public static class Vector3ArrayExtension
{
	/// <summary>
	/// Fills the array with source shifted by offset, the ends repeated: offset -1 gives the
	/// previous point of each one.
	/// </summary>
	public static void Set(this Vector3[] array, Vector3[] source, int offset)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = source[Mathf.Clamp(i + offset, 0, source.Length - 1)];
		}
	}
}
