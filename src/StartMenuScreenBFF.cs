/*
 * Sends the start menu analytics view when a screen switch onto it finishes.
 */
using UnityEngine;

public class StartMenuScreenBFF : MonoBehaviour
{
    private void onSwitchFinished()
    {
        Valbezo.Analytics.Instance.SendView("menu/startMenu");
    }
}
