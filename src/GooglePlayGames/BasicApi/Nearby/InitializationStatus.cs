namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Status of initializing the Nearby Connections API.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// The API was initialized successfully.
        /// </summary>
        Success,

        /// <summary>
        /// GooglePlayServices is updating or an update has been requested.
        /// Wait to re-initialize until the status is Success.
        /// </summary>
        VersionUpdateRequired,

        /// <summary>
        /// Indicates an internal error of some type.
        /// </summary>
        InternalError,
    }
}
