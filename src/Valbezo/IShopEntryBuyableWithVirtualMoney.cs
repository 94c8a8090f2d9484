namespace Valbezo
{
    /// <summary>
    /// A shop entry bought with dollars, whose price a PricePromo can change.
    /// </summary>
    public interface IShopEntryBuyableWithVirtualMoney
    {
        PricePromo Promo { get; set; }

        /// <summary>
        /// The price before the promo.
        /// </summary>
        int BasePrice { get; }

        int Price { get; }

        /// <summary>
        /// Whether it can be bought now, money aside.
        /// </summary>
        bool Buyable { get; }
    }
}
