namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Video capture overlay storage.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Unknown video capture overlay state.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Video capture overlay is shown.
        /// </summary>
        Shown = 1,
        /// <summary>
        /// Video capture has started.
        /// </summary>
        Started = 2,
        /// <summary>
        /// Video capture has stopped.
        /// </summary>
        Stopped = 3,
        /// <summary>
        /// Video capture overlay was dismissed.
        /// </summary>
        Dismissed = 4,
    }
}
