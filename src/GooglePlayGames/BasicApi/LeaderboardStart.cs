namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// How player is centered when loading scores.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Load the top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Load scores to center the player.
        /// </summary>
        PlayerCentered = 2,
    }
}
