/*
 * Turns coin and shop events into player feedback through static methods over the single scene
 * instance stored in Awake. Awake also hides the buying popup, hands the shop's text keys to
 * PopupBuyingInApp and registers with PocketChange. Each result either queues a floating text from
 * a localization key or anchors a popup and pushes it as a notification layer. The static methods
 * read _instance, so they throw until Awake has run.
 */
using Valbezo;
using UnityEngine;
using Schedulers;

public class CoinsPopupManager : MonoBehaviour
{
    #region Members
    [SerializeField] private AbstractValbezoPopup _coinsPopup;
    [SerializeField] private SkippableFloatingText _floatingTextPrefab;
    [SerializeField] private PopupBuyingInApp _buyingPopup;

    [SerializeField] private string _shopSuccessKeyLoc;
    [SerializeField] private string _shopCancelKeyLoc;
    [SerializeField] private string _shopBusyKeyLoc;
    [SerializeField] private string _shopNoShopKeyLoc;
    [SerializeField] private string _shopErrorKeyLoc;
    
    [SerializeField] private string _HasWatchVideoKeyLoc;

    #endregion Members

    #region Static fields
    /// <summary>
    /// Set by the last CoinsPopupManager to wake; nothing here clears it.
    /// </summary>
    private static CoinsPopupManager _instance = null;
    #endregion
    
    #region Unity
    private void Awake()
    {
        _instance = this;
        _buyingPopup.gameObject.SetActive(false);
        // The keys go in busy, success, cancel, error order, which is not the order of the fields
        // above.
        PopupBuyingInApp.SetKeyLocs(_shopBusyKeyLoc, _shopSuccessKeyLoc, _shopCancelKeyLoc, _shopErrorKeyLoc);
        PocketChange.Instance.SetDelegate(this);
    }
    #endregion

    #region StaticMethod
    static void DisplayFloatingText(string keyLoc)
    {
        // An empty key shows nothing; a null key is not equal to string.Empty and goes on.
        if(keyLoc == string.Empty)
            return;
        // Floating texts are capped at two seconds; the queue shows them one after the other.
        _instance._floatingTextPrefab.SetMaxTime(2.0f);
        NotificationsManager.AddFloatingText(_instance._floatingTextPrefab, null, keyLoc);
    }

    static void DisplayPopup(AbstractValbezoPopup popup)
    {
        // The popup needs a UIAnchor of its own; GetComponent gives null otherwise.
        NotificationsManager.SetAnchor(popup.GetComponent<UIAnchor>());
        NotificationsManager.PushLayer(popup);
    }

    public static void DisplayCoinsPopup()
    {
        // Once the ads purchase is applied, the watch-video text replaces the coins popup.
        if (Shop.kPurchasableAds.State == ShopEntry.EnumShopEntryState.ePurchasedAndApplied)
        {
            DisplayFloatingText(_instance._HasWatchVideoKeyLoc);
            return;
        }

        DisplayPopup(_instance._coinsPopup);
    }

    public static void DisplayShopBusyPopup()
    {
        DisplayFloatingText(_instance._shopBusyKeyLoc);
    }

    public static void DisplayShopNoShopPopup()
    {
        DisplayFloatingText(_instance._shopNoShopKeyLoc);
    }

    public static void DisplayShopBuyingPopup(ShopInApp inApp)
    {
        // Init runs with the in-app item and no close buttons before the popup is pushed.
        _instance._buyingPopup.Init(AbstractValbezoPopup.ECloseButtonFlags.NONE, inApp);
        DisplayPopup(_instance._buyingPopup);
    }

    public static void DisplayShopResultPopup(PrivateShopInternalFacade.EPurchaseResult ePurchaseResult)
    {
        // Results other than these three show nothing.
        switch (ePurchaseResult)
        {
            case PrivateShopInternalFacade.EPurchaseResult.SUCCESS:
                DisplayFloatingText(_instance._shopSuccessKeyLoc);
                break;
            case PrivateShopInternalFacade.EPurchaseResult.FAILED:
                DisplayFloatingText(_instance._shopErrorKeyLoc);
                break;
            case PrivateShopInternalFacade.EPurchaseResult.CANCEL:
                DisplayFloatingText(_instance._shopCancelKeyLoc);
                break;
            default:
                break;
        }
    }

    #endregion

    public static void DisplayHasWatchVideo(int amount)
    {
        // The text is shown from the completion callback only; the per-tick callback does nothing.
        new CountDownScheduler( _instance._HasWatchVideoKeyLoc, (secondsLeft, totalSeconds) =>
            {
            },
            () =>
            {
                DisplayFloatingText(_instance._HasWatchVideoKeyLoc);
            }
        );
    }
}
