using System;

/// <summary>
/// Plain-field vector that the .NET serializer can write as x, y and z.
/// </summary>
[Serializable]
public class Vector3Serializable
{
	public float x;
	public float y;
	public float z;
}
