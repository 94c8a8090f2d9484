using UnityEngine;

/// <summary>
/// Social bar. The buttons and the layout floats come from the Inspector.
/// </summary>
public class SocialBarBFF : MonoBehaviour
{
    [SerializeField]
    private UIButton optionsButton;
    [SerializeField]
    private UIButton facebookButton;
    [SerializeField]
    private UIButton gmgButton;
    [SerializeField]
    private UIButton pocketChangeButton;
    /// <summary>
    /// Layout values used by PlaceButtons, which is the only layout method here.
    /// </summary>
    [SerializeField]
    private float firstYPosition;
    [SerializeField]
    private float spaceBetweenButtons;

    private void Start()
    {
    }

    private void onValbezoGameInitialized()
    {
    }

    private void PlaceButtons()
    {
    }

    private void OnGetMoreGameClick()
    {
    }

    private void OnPocketChangeClick()
    {
    }
}
