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
        // Records the pause state before pausing, so OnExit resumes play only if this popup was
        // the one that paused it.
        _wasPausedBeforeShowPopup = InGameScene.Paused;
        if (!_wasPausedBeforeShowPopup)
        {
            InGameScene.Pause();
        }
        // When the store is disabled, the no-in-app object replaces the purchase content; the
        // restore object is shown on iPhone only.
        bool storeEnabled = PrivateShopInternalFacade.Instance.IsEnabled;
        _inAppGameObject.SetActive(storeEnabled);
        _noInAppGameObject.SetActive(!storeEnabled);
        _restoreGameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
        // Passing true includes inactive purchase items, so each one is initialised with this
        // popup.
        foreach (DollarPurchaseItem item in GetComponentsInChildren<DollarPurchaseItem>(true))
        {
            item.Init(this);
        }
    }

    void OnExit()
    {
        if (!_wasPausedBeforeShowPopup)
        {
            InGameScene.Resume();
        }
        OnFinish();
    }

    /// <summary>
    /// Back closes the popup the same way as the exit button, including the pause restore.
    /// </summary>
    public override void OnBackActionCalled()
    {
        OnExit();
    }

    public void OnPurchaseHasBeenMadeWithinMenu()
    {
        _purchaseHasBeenMade = true;
    }

    private void RestoreClick()
    {
        Shop.Instance.RestoreNonConsumable();
    }

    /// <summary>
    /// ShowPopup shows the restore object again on iPhone the next time the popup opens.
    /// </summary>
    public void DisableRestoreButton()
    {
        _restoreGameObject.SetActive(false);
    }
}
