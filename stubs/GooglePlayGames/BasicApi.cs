// Stand-in for Google's Play Games plugin (not available here): the
// GooglePlayGames.BasicApi types that src/ names and that the in-memory
// PlayGamesPlatform passes around. The enums are bare declarations.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public class LeaderboardScoreData
    {
        public bool Valid { get; set; }

        /// <summary>
        /// The player's kept best score, or null when the board has none.
        /// </summary>
        public PlayGamesScore PlayerScore { get; set; }
    }

    public class PlayerStats
    {
    }

    public enum CommonStatusCodes
    {
    }

    public enum ResponseStatus
    {
    }
}
