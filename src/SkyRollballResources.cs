/// <summary>
/// Google Play Services' key resource.
/// </summary>
public static class SkyRollballResources
{
    /// <summary>
    /// Achievement ids are passed to PlayServiceManager.UnlockAchievement and must match the ids
    /// configured for the game in Play Games.
    /// </summary>
    public const string achievement_you_surely_dont_know_how_to_give_up = "ACHIEVEMENT_YOU_SURELY_DONT_KNOW_HOW_TO_GIVE_UP_ID";
    /// <summary>
    /// Leaderboard ids are picked per GameMode by PlayServiceManager.ModeToBoard.
    /// </summary>
    public const string leaderboard_normal_mode = "LEADERBOARD_NORMAL_MODE_ID";
    public const string achievement_lets_go_wild = "ACHIEVEMENT_LETS_GO_WILD_ID";
    public const string leaderboard_hard_mode = "LEADERBOARD_HARD_MODE_ID";
    public const string achievement_welcome = "ACHIEVEMENT_WELCOME_ID";
    public const string leaderboard_easy_mode = "LEADERBOARD_EASY_MODE_ID";
    public const string achievement_powerful_man = "ACHIEVEMENT_POWERFUL_MAN_ID";
    public const string achievement_experienced_jumper = "ACHIEVEMENT_EXPERIENCED_JUMPER_ID";
}
