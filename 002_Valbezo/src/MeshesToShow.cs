using System;
using UnityEngine;

/// <summary>
/// Links mesh filters that are shown and hidden together.
/// </summary>
public class MeshesToShow : MonoBehaviour
{
	public void AddMeshFilter(MeshFilter meshFilter)
	{
		throw new NotImplementedException();
	}
}
