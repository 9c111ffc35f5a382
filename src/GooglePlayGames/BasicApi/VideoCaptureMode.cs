namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Capture mode for video capture.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown capture mode.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Capture to file.
        /// </summary>
        File = 0,
        /// <summary>
        /// Capture to video stream.
        /// </summary>
        Stream = 1
    }
}
