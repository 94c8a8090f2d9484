using System;
using UnityEngine;

/// <summary>
/// Shows the starter coins popup on the first run.
/// </summary>
public class GeometricMoneyPopupAppearer : MonoBehaviour
{
    public void Init()
    {
        throw new NotImplementedException();
    }
}
