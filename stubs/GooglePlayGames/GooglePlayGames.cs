// Stand-in for Google's Play Games plugin (not available here): an in-memory
// platform that keeps the best score per leaderboard and the unlocked
// achievements, and logs what the real overlays would show.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly SortedDictionary<string, long> bestScores =
            new SortedDictionary<string, long>(StringComparer.Ordinal);

        private readonly SortedSet<string> unlockedAchievements =
            new SortedSet<string>(StringComparer.Ordinal);

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        /// <summary>
        /// Starts a fresh platform with no scores and no achievements.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration argument is ignored in this stub; the plugin builds its platform
            // from it.
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Debug.Log("Play Games activated");
            // In the plugin, Activate also makes the platform Unity's Social.Active; this stub
            // only logs.
            return Instance;
        }

        /// <summary>
        /// The plugin reports the score to the service and answers asynchronously; this stub keeps
        /// the best score in memory and calls back true at once.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                bestScores[board] = score;
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public void LoadScores(string board, LeaderboardStart start, int rowCount,
            LeaderboardCollection collection, LeaderboardTimeSpan timeSpan,
            Action<LeaderboardScoreData> callback)
        {
            LeaderboardScoreData data = new LeaderboardScoreData();
            data.Valid = true;
            long best;
            if (bestScores.TryGetValue(board, out best))
            {
                data.PlayerScore = new PlayGamesScore { value = best };
            }
            if (callback != null)
            {
                callback(data);
            }
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (progress >= 100.0 && unlockedAchievements.Add(achievementId))
            {
                UnityEngine.Debug.Log("achievement unlocked: " + achievementId);
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowAchievementsUI()
        {
            string list = unlockedAchievements.Count == 0
                ? "none"
                : string.Join(", ", unlockedAchievements);
            UnityEngine.Debug.Log("achievements: " + list);
        }

        public void ShowLeaderboardUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, long> entry in bestScores)
            {
                lines.Add(entry.Key + " = " + entry.Value);
            }
            string list = lines.Count == 0 ? "none" : string.Join(", ", lines);
            UnityEngine.Debug.Log("leaderboards: " + list);
        }
    }

    public class PlayGamesScore
    {
        public long value;
    }

    public class TokenClient
    {
    }
}
