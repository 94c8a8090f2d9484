/*
 * An enumerable set of Vector3 points edited in the scene, with inspector flags for links, indexes
 * and spheres. It can hold points either relative to the GameObject or in absolute coordinates,
 * with one conversion method for each direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EditablePointArray : MonoBehaviour, IEnumerable
{
	[Serializable]
	public class EditorHelper
	{
		public bool	DisplayLinkToFather;		
		public bool DisplayOnlyWhenSelectedLinkToFather;

		public bool	DisplayLinks;		
		public bool DisplayOnlyWhenSelectedLinks;		
		
		public bool	DisplayPointIndexes;	
		public bool DisplayOnlyWhenSelectedPointIndexes;	
		
		public bool DisplayPointsAsSphere;	
		public bool DisplayOnlyWhenSelectedPointsAsSphere;
		public float SphereSize;
		
		/// <summary>
		/// Index of the point the editor treats as selected.
		/// </summary>
		public int selectedIndex;
	}
	
	public EditorHelper editorHelper;
	/// <summary>
	/// SerializeField with HideInInspector saves the flag with the scene but hides it, so it
	/// changes only through GameObjectChildren.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private bool m_bGameObjectChildren = false;

	/// <summary>
	/// The points as stored: relative to the GameObject when m_bGameObjectChildren, else absolute.
	/// </summary>
	[SerializeField]
	private List<Vector3> m_Points = new List<Vector3>();

	/// <summary>
	/// The point in world coordinates.
	/// </summary>
	public Vector3 this[int i]
	{
		get { return m_bGameObjectChildren ? transform.TransformPoint(m_Points[i]) : m_Points[i]; }
		set { m_Points[i] = m_bGameObjectChildren ? transform.InverseTransformPoint(value) : value; }
	}

	public int Count
	{
		get { return m_Points.Count; }
	}

	public bool GameObjectChildren {
		set {
			if (value != m_bGameObjectChildren)
			{
				if (value)
					TransformPointsToGameObjectCoordinate();
				else
					TransformPointsToAbsoluteCoordinate();
				m_bGameObjectChildren = value;
			}
		}
	}
	
	private void TransformPointsToGameObjectCoordinate()
	{
		for (int i = 0; i < m_Points.Count; i++)
			m_Points[i] = transform.InverseTransformPoint(m_Points[i]);
	}

	private void TransformPointsToAbsoluteCoordinate()
	{
		for (int i = 0; i < m_Points.Count; i++)
			m_Points[i] = transform.TransformPoint(m_Points[i]);
	}

	private void OnDrawGizmos()
	{
		DrawGizmos(false);
	}
	
	private void OnDrawGizmosSelected()
	{
		DrawGizmos(true);
	}

	/// <summary>
	/// Draws what the editor helper asks for, the "only when selected" parts when selected.
	/// </summary>
	private void DrawGizmos(bool selected)
	{
		Gizmos.color = selected ? Color.yellow : Color.white;
		for (int i = 0; i < Count; i++)
		{
			if (editorHelper.DisplayLinkToFather && editorHelper.DisplayOnlyWhenSelectedLinkToFather == selected)
				Gizmos.DrawLine(transform.position, this[i]);
			if (editorHelper.DisplayLinks && editorHelper.DisplayOnlyWhenSelectedLinks == selected && i > 0)
				Gizmos.DrawLine(this[i - 1], this[i]);
			if (editorHelper.DisplayPointsAsSphere && editorHelper.DisplayOnlyWhenSelectedPointsAsSphere == selected)
				Gizmos.DrawSphere(this[i], editorHelper.SphereSize);
#if UNITY_EDITOR
			if (editorHelper.DisplayPointIndexes && editorHelper.DisplayOnlyWhenSelectedPointIndexes == selected)
				UnityEditor.Handles.Label(this[i], i.ToString());
#endif
		}
	}

	public IEnumerator GetEnumerator()
	{
		for (int i = 0; i < Count; i++)
			yield return this[i];
	}
}
