namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender enum.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Explicit values keep each member's number fixed if members are reordered.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    };
}
