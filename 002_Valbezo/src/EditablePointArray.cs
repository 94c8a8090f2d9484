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

	public Vector3 this[int i]
	{
		set{}
	}
	public bool GameObjectChildren {set{}}
	
	private void TransformPointsToGameObjectCoordinate()
	{
	}

	private void TransformPointsToAbsoluteCoordinate()
	{
	}

	private void OnDrawGizmos()
	{
	}
	
	private void OnDrawGizmosSelected()
	{
	}

	public IEnumerator GetEnumerator()
	{
		throw new NotImplementedException();
	}
}
