namespace Valbezo
{
    /// <summary>
    /// Store backend behind PrivateShopInternalFacade: the native store, or a test shop.
    /// </summary>
    public abstract class ShopDriver
    {
    }
}
