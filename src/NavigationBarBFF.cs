/*
 * Holds a public centre UI anchor and a private back-tab button field.
 */
using UnityEngine;

public class NavigationBarBFF : MonoBehaviour
{
    public UIAnchor centerAnchor;

    private TabButtonBFF _backButton;
}
