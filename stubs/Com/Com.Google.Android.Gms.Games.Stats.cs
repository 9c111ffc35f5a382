// Stand-in for the Google Play services Java bindings (not available here):
// bare declarations of the Games.Stats types named by src/Com.
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }

    public class PlayerStats
    {
    }
}
