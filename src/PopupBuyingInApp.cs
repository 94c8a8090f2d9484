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

    private bool _hasResult;

    /// <summary>
    /// The texts the CoinsPopupManager of the scene holds.
    /// </summary>
    public static void SetKeyLocs(string busyKeyLoc, string successKeyLoc, string cancelKeyLoc, string errorKeyLoc)
    {
        _shopBusyKeyLoc = busyKeyLoc;
        _shopSuccessKeyLoc = successKeyLoc;
        _shopCancelKeyLoc = cancelKeyLoc;
        _shopErrorKeyLoc = errorKeyLoc;
    }

    /// <summary>
    /// Overrides the per-frame hook declared by the base popup.
    /// </summary>
    public override void UpdateSpecific()
    {
        if (_hasResult)
        {
            _timerAutoDismiss += Time.deltaTime;
            if (_timerAutoDismiss >= _autoDismissTime)
            {
                _hasResult = false;
                OnFinish();
            }
        }
    }

    /// <summary>
    /// args[0] is the ShopInApp to buy: the busy text shows until the store answers.
    /// </summary>
    public override void ShowPopup(object[] args)
    {
        ShopInApp inApp = args[0] as ShopInApp;
        _hasResult = false;
        _timerAutoDismiss = 0f;
        ChangeText(_shopBusyKeyLoc);
        _button.gameObject.SetActive(false);
        _hideOnResult.SetActive(true);
        inApp.PurchaseCompleteEvent += InAppPurchaseComplete;
        if (!inApp.Buy())
        {
            InAppPurchaseComplete(inApp, PrivateShopInternalFacade.EPurchaseResult.FAILED);
        }
    }

    void InAppPurchaseComplete(Valbezo.ShopInApp inApp, Valbezo.PrivateShopInternalFacade.EPurchaseResult ePurchaseResult)
    {
        inApp.PurchaseCompleteEvent -= InAppPurchaseComplete;
        _hideOnResult.SetActive(false);
        switch (ePurchaseResult)
        {
            case PrivateShopInternalFacade.EPurchaseResult.SUCCESS:
                ChangeText(_shopSuccessKeyLoc);
                break;
            case PrivateShopInternalFacade.EPurchaseResult.CANCEL:
                ChangeText(_shopCancelKeyLoc);
                break;
            default:
                ChangeText(_shopErrorKeyLoc);
                break;
        }
        _button.gameObject.SetActive(true);
        _hasResult = true;
    }

    void ChangeText(string text)
    {
        _label.text = Localization.Get(text);
    }

    // Closes only once the store has answered.
    public override void OnBackActionCalled()
    {
        if (_hasResult)
        {
            _hasResult = false;
            OnFinish();
        }
    }

    void OnClick()
    {
        OnBackActionCalled();
    }

    /// <summary>
    /// Prepares the popup for the purchase of that in-app.
    /// </summary>
    public void Init(ECloseButtonFlags closeButtonFlags, ShopInApp inApp)
    {
        args = new object[] { inApp };
    }
}
