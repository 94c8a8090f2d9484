/*
 * Shows a tab's badges. The new-item badge shows when any listed shop item has a new tag and the
 * menu itself still has one, and the promo badge when any listed item buyable with virtual money
 * has a promo. While enabled, it refreshes whenever a listed item's owned count changes. VisitMenu
 * clears the menu's tag, saves the profile and refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabButtonNewItemsOrPromoBFF : MonoBehaviour
{
    [SerializeField]
    private List<string> _shopItems;
    [SerializeField]
    private string _menu;
    [SerializeField]
    private UISprite _displayedSpriteNewItem;
    [SerializeField]
    private UISprite _displayedSpritePromo;

    public void VisitMenu()
    {
        PlayerProfile.Instance.RemoveNewTag(_menu);
        PlayerProfile.Instance.Save();
        Refresh();
    }

    private void OnEnable()
    {
        // Each name must be a key of a ShopItem in Shop.kShopData, or the cast fails.
        foreach (string itemName in _shopItems)
        {
            ((Valbezo.ShopItem)Valbezo.Shop.kShopData[itemName]).OwnedCountHasChanged += OwnedCountHasChanged;
        }
        Refresh();
    }

    private void OnDisable()
    {
        // Removes exactly the handlers OnEnable added, so items do not call back into a disabled
        // badge.
        foreach (string itemName in _shopItems)
        {
            ((Valbezo.ShopItem)Valbezo.Shop.kShopData[itemName]).OwnedCountHasChanged -= OwnedCountHasChanged;
        }
    }

    /// <summary>
    /// The signature matches owned-count callbacks that send the Valbezo.ShopItem and its new
    /// count.
    /// </summary>
    private void OwnedCountHasChanged(Valbezo.ShopItem sender, int newCount)
    {
        Refresh();
    }

    // New items show their badge until the menu is visited; items on promotion show the promo badge
    public void Refresh()
    {
        bool newItem = false;
        bool promo = false;
        foreach (string itemName in _shopItems)
        {
            newItem |= PlayerProfile.Instance.HasNewTag(itemName);
            Valbezo.IShopEntryBuyableWithVirtualMoney entry = Valbezo.Shop.kShopData[itemName] as Valbezo.IShopEntryBuyableWithVirtualMoney;
            // Entries not buyable with virtual money never count as on promotion.
            promo |= entry != null && entry.Promo != null;
        }
        // Both tags are needed: a new item in an already visited menu shows no badge.
        _displayedSpriteNewItem.gameObject.SetActive(newItem && PlayerProfile.Instance.HasNewTag(_menu));
        _displayedSpritePromo.gameObject.SetActive(promo);
    }
}
