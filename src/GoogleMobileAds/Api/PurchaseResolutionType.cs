namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Purchase resolution type.  Use this to tell GMA the result of processing
    /// a new style in-app purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// The custom in-app purchase resulted in a payment failure.
        /// </summary>
        Failure = 0,

        /// <summary>
        /// The custom in-app purchase resulted in successful payment.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The user cancelled the transaction.
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// The product wasn't recognized by the application.
        /// </summary>
        InvalidProduct = 3
    }
}
