/*
 * Contract for a purchase passed to an ICustomInAppPurchaseProcessor. The processor reads
 * ProductId, decides the outcome, and then reports it back through RecordResolution as a
 * PurchaseResolutionType.
 */
namespace GoogleMobileAds.Api

{
    /// <summary>
    /// Inteface for a custom inap purchase that is passed to an observer.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product id of the in app purchase.
        /// </summary>
        /// <value>Product Id.</value>
        string ProductId
        {
            get;
        }

        /// <summary>
        /// Call RecordResolution when you have determined the outcome to this custom in app purchase.
        /// </summary>
        /// <param name="resolution">The result of the purchase resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
