using UnityEngine;
using System.Collections.Generic;

public abstract class PowerAreaDetection : MonoBehaviour
{
    /// <summary>
    /// Returns the hittables in the area. The area effects skip null entries.
    /// </summary>
    public abstract List<Hittable> Detect();
}
