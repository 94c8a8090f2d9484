using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Links mesh filters that are shown and hidden together: their renderers follow this object's
/// activation.
/// </summary>
public class MeshesToShow : MonoBehaviour
{
	private List<MeshFilter> _meshFilters = new List<MeshFilter>();

	public void AddMeshFilter(MeshFilter meshFilter)
	{
		_meshFilters.Add(meshFilter);
	}

	void OnEnable()
	{
		Show(true);
	}

	void OnDisable()
	{
		Show(false);
	}

	private void Show(bool show)
	{
		foreach (MeshFilter meshFilter in _meshFilters)
		{
			if (meshFilter.renderer != null)
			{
				meshFilter.renderer.enabled = show;
			}
		}
	}
}
