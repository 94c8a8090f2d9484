/*
 * Holds a base price in virtual money and a PricePromo for a shop entry; the promo is set through
 * a property with only a setter.
 */

namespace Valbezo {
    /// <summary>
    /// Adapter between ShopEntry and PricePromo
    /// </summary>
    internal class BaseShopEntryBuyableWithVirtualMoney
    {
        /// <summary>
        /// Both fields start at their defaults, zero and null, as the constructor sets neither.
        /// </summary>
        int _basePrice;
        PricePromo _promo;

        public BaseShopEntryBuyableWithVirtualMoney() {}

        public PricePromo Promo
        {
            set
            {
                _promo = value;
            }
        }
    }
}
