// Stand-in for the Google Play services Java bindings (not available here):
// bare declarations of the Common.Api types named by src/Com.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}
