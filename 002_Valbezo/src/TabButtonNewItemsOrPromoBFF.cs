using System.Collections.Generic;
using UnityEngine;

public class TabButtonNewItemsOrPromoBFF : MonoBehaviour
{
    /// <summary>
    /// Item names and the menu key are plain Inspector strings. Typos are not caught at compile
    /// time.
    /// </summary>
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
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// The signature matches owned-count callbacks that send the Valbezo.ShopItem and its new
    /// count.
    /// </summary>
    private void OwnedCountHasChanged(Valbezo.ShopItem sender, int newCount)
    {
    }

    public void Refresh()
    {
    }
}
