namespace Valbezo
{
    /// <summary>
    /// Store backend behind PrivateShopInternalFacade: the native store, or a test shop.
    /// </summary>
    public abstract class ShopDriver
    {
        /// <summary>
        /// Calls back with the in-app's price text, at once when known, else when it arrives.
        /// </summary>
        public abstract void GetLocalizedPrice(string inAppName, System.Action<string> priceReceived);
    }
}
