/*
 * Component holding a single public GameObject reference, bones, and no logic.
 */
using UnityEngine;

public class SoldierHitFeedback : MonoBehaviour
{
    public GameObject bones;
}
