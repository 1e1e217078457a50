namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a new style custom in-app purchase defined in the GMA console.
    ///
    /// Please see <see
    /// href="https://support.google.com/dfp_premium/answer/6181584?rd=1">
    /// Setting up custom data parsing</see> in AdMob guides for setting up and
    /// processing custom in-app purchases.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product identifier tied to the custom in-app purchase in the
        /// GMA console.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution.  Call this once you have examined the result to
        /// see if was successful, invalid, or failed..
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
