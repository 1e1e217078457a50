namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implement this surface area to process new style custom in-app purchases
    /// notified by the GMA SDK.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {

        /// <summary>
        /// Process the new style in-app purchase.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
