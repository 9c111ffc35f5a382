namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Time span of a leaderboard.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Scores posted in the last day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Scores posted in the last week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All time scores.
        /// </summary>
        AllTime = 3,
    }
}
