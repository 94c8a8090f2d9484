namespace Valbezo
{
    /// <summary>
    /// A shop entry bought with dollars, whose price a PricePromo can change.
    /// </summary>
    public interface IShopEntryBuyableWithVirtualMoney
    {
        PricePromo Promo { set; }
    }
}
