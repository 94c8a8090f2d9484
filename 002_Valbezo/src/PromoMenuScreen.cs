/*
 * Lays out promo items from a prefab in a grid, with a restore-purchase prefab and a per-item
 * length, and records whether a purchase was made in the menu.
 */
using UnityEngine;
using Valbezo;

public class PromoMenuScreen : MonoBehaviour
{
    [SerializeField]
    private UIGrid _gridPannel;

    [SerializeField]
    private PromoItem _promoItemPrefab;
    [SerializeField]
    private GameObject _restorePurchasePrefab;

    [SerializeField]
    private float _promoItemLength;

    private bool _purchasedMade;

    void onSwitchStartExit()
    {
    }

    void onSwitchMiddle()
    {
    }

    void OnRestoreClicked()
    {
    }

    public void OnPurchaseHasBeenMadeWithinMenu()
    {
    }
}
