/*
 * Holds a private target GameObject, not serialized, so it cannot be set in the inspector. It has
 * Start for setup and Update running once per frame.
 */
using UnityEngine;



// *************************************************************************************************
/// <summary>
/// This class constrains the rotation of shadow
/// </summary>
public class ConstrainedShadowRotation : MonoBehaviour
{
	private GameObject target;
	
	// ***********************************************************************************************
	// Unity processes
	// ***********************************************************************************************
	void Start ()
	{
	}
	
	void Update ()
	{	
	}

}
