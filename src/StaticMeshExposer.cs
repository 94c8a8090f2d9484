/*
 * A component that holds a mesh in a public field and carries the IMeshExposer marker.
 */
using UnityEngine;

public class StaticMeshExposer : MonoBehaviour, IMeshExposer {
	public Mesh originalMesh;
}
