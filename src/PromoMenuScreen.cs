/*
 * Lays out promo items from a prefab in a grid, with a restore-purchase prefab and a per-item
 * length, and records whether a purchase was made in the menu.
 */
using System.Collections.Generic;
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

    // Leaving the menu: its pages go.
    void onSwitchStartExit()
    {
        _purchasedMade = false;
        foreach (Transform page in _gridPannel.transform)
        {
            Destroy(page.gameObject);
        }
    }

    // One page for each entry of each promo active today, then the restore button on iOS.
    void onSwitchMiddle()
    {
        List<PromoItem.PromoInfo> infos = new List<PromoItem.PromoInfo>();
        foreach (AbstractPromo promo in Shop.Instance.ActivePromos)
        {
            foreach (ShopEntry entry in promo.Items)
            {
                PromoItem.PromoInfo info = new PromoItem.PromoInfo();
                info.shopEntryName = entry.Id;
                info.title = LabelOf(entry, "title");
                info.subtitle = LabelOf(entry, "subtitle");
                info.description = LabelOf(entry, "description");
                infos.Add(info);
            }
        }
        for (int i = 0; i < infos.Count; i++)
        {
            PromoItem item = Instantiate(_promoItemPrefab) as PromoItem;
            item.transform.parent = _gridPannel.transform;
            item.Init(i + 1, infos.Count, infos[i]);
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            (Instantiate(_restorePurchasePrefab) as GameObject).transform.parent = _gridPannel.transform;
        }
        _gridPannel.cellWidth = _promoItemLength;
        _gridPannel.Reposition();
    }

    static PromoItem.LabelInfo LabelOf(ShopEntry entry, string tagName)
    {
        return entry.GetTag(tagName) == null ? null : new PromoItem.LabelInfo(entry.GetTag(tagName), 1f);
    }

    void OnRestoreClicked()
    {
        Shop.Instance.RestoreNonConsumable();
    }

    public void OnPurchaseHasBeenMadeWithinMenu()
    {
        _purchasedMade = true;
    }
}
