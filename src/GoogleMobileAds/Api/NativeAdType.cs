namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad template type.  Use with the Native Ad Custom Template to
    /// specify which template your custom ad uses.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Identifies a Native Ad Custom Template
        /// </summary>
        CustomTemplate
    };
}
