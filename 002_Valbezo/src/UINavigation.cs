using UnityEngine;

/// <summary>
/// Navigation button of a menu screen; the screens hold their back, options and Facebook
/// navigations.
/// </summary>
public class UINavigation : MonoBehaviour
{
}
