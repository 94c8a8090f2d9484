using UnityEngine;

/// <summary>
/// Component for soldiers under a low graphics configuration.
/// </summary>
public class Soldier_LowConfig : MonoBehaviour {

	void Start () {
	}
}
