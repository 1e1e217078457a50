namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Google Mobile Ads banner ad position.  This is defined to match the positions
    /// defined for AdMob here:
    /// <a>https://developers.google.com/android/reference/com/google/android/gms/ads/AdSize</a>
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Banner position: Top
        /// </summary>
        Top = 0,

        /// <summary>
        /// Banner position: Bottom
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Banner position: Top Left
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Banner position: Top Right
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Banner position: Bottom Left
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Banner position: Bottom Right
        /// </summary>
        BottomRight = 5,
    };
}
