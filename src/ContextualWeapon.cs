/*
 * Component with no behaviour: its only method, Start, is empty.
 */
using UnityEngine;


public class ContextualWeapon : MonoBehaviour
{
    private void Start()
    {
    }
}
