using UnityEngine;
using System;

/// <summary>
/// Effect object of a trail-drop run that tells its weapon when the scene exits.
/// </summary>
public class WeaponTrailFX : MonoBehaviour
{
	public event Action OnExitScene;
}
