namespace Valbezo
{
    /// <summary>
    /// Store backend behind PrivateShopInternalFacade: the native store, or a test shop. It reports
    /// each purchase through PrivateShopInternalFacade.OnPurchaseCompleted.
    /// </summary>
    public abstract class ShopDriver
    {
        /// <summary>
        /// Starts the store; false when it cannot sell.
        /// </summary>
        public abstract bool Initialize();

        public abstract void Buy(string inAppName);

        /// <summary>
        /// Asks the store again for the non-consumables already bought.
        /// </summary>
        public abstract void RestoreItems();

        /// <summary>
        /// Calls back with the in-app's price text, at once when known, else when it arrives.
        /// </summary>
        public abstract void GetLocalizedPrice(string inAppName, System.Action<string> priceReceived);
    }
}
