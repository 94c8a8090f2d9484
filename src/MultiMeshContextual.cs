using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An actor drawn with a main mesh plus several sub-meshes, so its outline needs one copy per mesh.
/// </summary>
public class MultiMeshContextual : MonoBehaviour
{
	[SerializeField]
	private Mesh _mesh;

	[SerializeField]
	private List<MeshFilter> _multiMeshes;

	public Mesh Mesh
	{
		get
		{
			return _mesh;
		}
	}

	public List<MeshFilter> MultiMeshes
	{
		get
		{
			return _multiMeshes;
		}
	}
}
