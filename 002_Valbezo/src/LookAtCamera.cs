/*
 * A MonoBehaviour whose only hook is a per-frame Update.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
	// Update is called once per frame
	void Update () {
	}
}
