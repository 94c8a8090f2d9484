/*
 * Popup shown around an in-app purchase. It holds a label, a button, an object hidden once the
 * result arrives, and a timer limited by the Inspector's auto-dismiss time. InAppPurchaseComplete
 * receives the shop item and its EPurchaseResult. Four static localisation keys cover the busy,
 * success, cancel and error texts.
 */
using UnityEngine;
using Valbezo;
using Valbezo.Debug;

public class PopupBuyingInApp : AbstractValbezoPopup
{
    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UIButton _button;

    [SerializeField]
    private float _autoDismissTime;

    [SerializeField]
    private GameObject _hideOnResult;

    private float _timerAutoDismiss;
    /// <summary>
    /// All four keys are static, so every popup of this type shares them; all start null.
    /// </summary>
    private static string _shopBusyKeyLoc = null;
    private static string _shopSuccessKeyLoc;
    private static string _shopCancelKeyLoc;
    private static string _shopErrorKeyLoc;

    /// <summary>
    /// Overrides the per-frame hook declared by the base popup.
    /// </summary>
    public override void UpdateSpecific()
    {
    }

    public override void ShowPopup(object[] args)
    {
    }

    void InAppPurchaseComplete(Valbezo.ShopInApp arg1, Valbezo.PrivateShopInternalFacade.EPurchaseResult ePurchaseResult)
    {
    }

    void ChangeText(string text)
    {
    }

    public override void OnBackActionCalled()
    {
    }

    void OnClick()
    {
    }

    /// <summary>
    /// Prepares the popup for the purchase of that in-app.
    /// </summary>
    public void Init(ECloseButtonFlags closeButtonFlags, ShopInApp inApp)
    {
        throw new System.NotImplementedException();
    }
}
