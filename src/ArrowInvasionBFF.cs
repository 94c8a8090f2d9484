/*
 * MonoBehaviour component named ArrowInvasionBFF that declares no members.
 */
using UnityEngine;

public class ArrowInvasionBFF : MonoBehaviour
{
}
