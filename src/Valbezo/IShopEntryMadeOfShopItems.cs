namespace Valbezo
{
    /// <summary>
    /// A shop entry that gives a list of items, such as a pack or an in-app.
    /// </summary>
    public interface IShopEntryMadeOfShopItems
    {
        ShopItemList Items { get; }
    }
}
