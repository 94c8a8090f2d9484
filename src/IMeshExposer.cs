/*
 * An empty marker interface, implemented by StaticMeshExposer.
 */
using UnityEngine;
using Valbezo;

public interface IMeshExposer {
}
