/*
 * Interface whose single method loads player stats, returning a pending result.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats {
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
