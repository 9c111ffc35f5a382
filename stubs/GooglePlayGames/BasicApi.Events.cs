// Stand-in for Google's Play Games plugin (not available here): bare
// declaration of the event type named by src/GooglePlayGames.
namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}
