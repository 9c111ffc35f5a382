// Stand-in for Google's Play Games plugin (not available here): bare
// declaration of the Nearby type named by src/GooglePlayGames.
namespace GooglePlayGames.BasicApi.Nearby
{
    public class EndpointDetails
    {
    }
}
