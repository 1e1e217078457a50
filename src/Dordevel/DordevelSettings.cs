namespace Dordevel
{
    /// <summary>
    /// Settings of the Dordevel SDK's C# side.
    /// </summary>
    public static class DordevelSettings
    {
        /// <summary>
        /// Dordevel.Debug logs only while this is true; on, so that the SDK's errors are seen.
        /// </summary>
        public static bool Logging = true;
    }
}
