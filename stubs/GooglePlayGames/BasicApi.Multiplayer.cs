// Stand-in for Google's Play Games plugin (not available here): bare
// declarations of the multiplayer types named by src/GooglePlayGames.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}
