/*
 * A pooled object told which Pool owns it through the write-only ThePool property, which keeps the
 * pool in the private thePool field. AutoDispose takes no arguments, so the object can be handed
 * back without the caller knowing the pool. ThePool must be set before AutoDispose has a pool to
 * return to.
 */
using UnityEngine;

// *************************************************************************************************
// class AutoDisposablePooledObject
// ------------------------------
//
// Assumptions you should be aware of:
// - This class is still in an early phase of developpment. All things said here will happen 
// 
// Proposed methodology
// - 1st phase: Prototyping (*)
// - 2nd phase: Extentions & optimizations
// - 3rd phase: release
// 
// (*) Current state
//    
// *************************************************************************************************
public class AutoDisposablePooledObject : MonoBehaviour
{
	// ***********************************************************************************************
	// Public methods and Accessors
	// ***********************************************************************************************	
	public Pool ThePool{ set{ thePool = value; }}
	/// <summary>
	/// Public and argument-free, so any script or animation event on the object can trigger the
	/// disposal.
	/// </summary>
	public void AutoDispose()
	{
		if (thePool != null)
		{
			// The disposer may sit on a child of the pooled instance: the instance goes back.
			Transform instance = transform;
			while (instance != null && !thePool.ObjectBackToPool(instance.gameObject))
			{
				instance = instance.parent;
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	// ***********************************************************************************************
	// Private methods and Accessors
	// ***********************************************************************************************
	private Pool thePool;
	

}
