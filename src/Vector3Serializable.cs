/*
 * A serializable copy of a Vector3 that converts back implicitly. Equality compares the three
 * components exactly, which lets UserSettings skip storing a vector that has not changed.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3Serializable
{
	public float x;
	public float y;
	public float z;

	public Vector3Serializable(Vector3 v)
	{
		x = v.x;
		y = v.y;
		z = v.z;
	}

	public static implicit operator Vector3(Vector3Serializable v)
	{
		return new Vector3(v.x, v.y, v.z);
	}

	public override bool Equals(object obj)
	{
		Vector3Serializable v = obj as Vector3Serializable;
		return v != null && v.x == x && v.y == y && v.z == z;
	}

	public override int GetHashCode()
	{
		return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
	}
}
