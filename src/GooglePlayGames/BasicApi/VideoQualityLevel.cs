namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Video quality level.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown quality level.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Standard definition.
        /// </summary>
        SD = 0,
        /// <summary>
        /// High definition.
        /// </summary>
        HD = 1,
        /// <summary>
        /// Extra high definition.
        /// </summary>
        XHD = 2,
        /// <summary>
        /// Full HD.
        /// </summary>
        FullHD = 3,
    }
}
