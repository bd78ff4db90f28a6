namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Inteface for the in app purchase observer.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the custom in app purchase.
        /// </summary>
        /// <param name="purchase">Custom In App Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
