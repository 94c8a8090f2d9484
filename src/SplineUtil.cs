/*
 * Declares SplineUtil, a plain class with a public parameterless constructor.
 */
using UnityEngine;

public class SplineUtil
{
	public SplineUtil ()
	{
	}
}
