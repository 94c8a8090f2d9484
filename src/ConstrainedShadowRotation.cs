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
		target = transform.parent.gameObject;
	}
	
	// The sprite lies flat on the ground and turns only with the target's heading.
	void Update ()
	{	
		transform.rotation = Quaternion.Euler(90f, target.transform.eulerAngles.y, 0f);
	}

}
