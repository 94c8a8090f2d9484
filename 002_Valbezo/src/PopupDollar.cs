/*
 * Currency popup with separate objects for in-app, no-in-app and restore content; it records
 * whether play was paused before it opened and whether a purchase was made.
 */
using UnityEngine;
using Valbezo;
using Valbezo.Debug;

public class PopupDollar : AbstractValbezoPopup
{
    private bool _wasPausedBeforeShowPopup = false;

    [SerializeField]
    private GameObject _inAppGameObject;

    [SerializeField]
    private GameObject _noInAppGameObject;

    [SerializeField]
    private GameObject _restoreGameObject;

    private bool _purchaseHasBeenMade;

    public override void ShowPopup(object[] args)
    {
    }

    void OnExit()
    {
    }

    public override void OnBackActionCalled()
    {
    }

    public void OnPurchaseHasBeenMadeWithinMenu()
    {
    }

    private void RestoreClick()
    {
    }

    public void DisableRestoreButton()
    {
        _restoreGameObject.SetActive(false);
    }
}
