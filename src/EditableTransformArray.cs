/*
 * An enumerable set of CustomTransform entries with the same editor display flags as
 * EditablePointArray. It can convert between coordinates relative to the GameObject and absolute
 * coordinates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EditableTransformArray : MonoBehaviour, IEnumerable
{
	[Serializable]
	public class CustomTransform
	{
	}
	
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
		
		public int selectedIndex;
	}
	
	public EditorHelper editorHelper;
	public CustomTransform[] transforms;
	
	/// <summary>
	/// Unlike in EditablePointArray, this flag has no SerializeField, so Unity does not save it and
	/// each load starts it at false.
	/// </summary>
	private bool m_bGameObjectChildren = false;

	public CustomTransform this[int i]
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
		return transforms.GetEnumerator();
	}
}
