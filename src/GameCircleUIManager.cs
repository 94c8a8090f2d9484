/*
 * An empty MonoBehaviour that does nothing when attached to an object.
 */
using UnityEngine;

public class GameCircleUIManager : MonoBehaviour
{
}
