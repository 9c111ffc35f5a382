namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Collection of a leaderboard.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Scores posted to the currently logged in player.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Scores posted to any player in the currently logged in player's social graph.
        /// </summary>
        Social = 2,
    }
}
