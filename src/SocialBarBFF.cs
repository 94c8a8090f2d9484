/*
 * Stacks the visible social-bar buttons down from a start height once game initialisation is done,
 * waiting for the onInitializationDone event if it is not. The two click handlers open the
 * more-games screen and the reward-wall shop.
 */
using UnityEngine;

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
    [SerializeField]
    private float firstYPosition;
    [SerializeField]
    private float spaceBetweenButtons;

    private void Start()
    {
        if (ValbezoGame.IsInitializationDone)
        {
            PlaceButtons();
        }
        else
        {
            // The handler unsubscribes itself, so the buttons are placed once.
            ValbezoGame.onInitializationDone += onValbezoGameInitialized;
        }
    }

    private void onValbezoGameInitialized()
    {
        ValbezoGame.onInitializationDone -= onValbezoGameInitialized;
        PlaceButtons();
    }

    private void PlaceButtons()
    {
        // The reward wall is an Android service; the visible buttons stack downwards.
        pocketChangeButton.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
        // Example: firstYPosition 100, spacing 40, Facebook hidden, on Android: options at 100,
        // more-games at 60, reward wall at 20.
        float y = firstYPosition;
        foreach (UIButton button in new UIButton[] { optionsButton, facebookButton, gmgButton, pocketChangeButton })
        {
            // activeSelf ignores parents, so only buttons switched off themselves lose their slot.
            if (button.gameObject.activeSelf)
            {
                Vector3 position = button.transform.localPosition;
                button.transform.localPosition = new Vector3(position.x, y, position.z);
                y -= spaceBetweenButtons;
            }
        }
    }

    private void OnGetMoreGameClick()
    {
        Valbezo.GetMoreGames.Instance.Show(null);
    }

    private void OnPocketChangeClick()
    {
        Valbezo.PocketChange.Instance.OpenShop();
    }
}
