/*
 * Declares player-statistics interfaces: PlayerStats exposes session, purchase and percentile
 * figures, and the load-result interface extends Result, so a loaded result carries both getStatus
 * and getPlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
		float getAverageSessionLength();
		int getDaysSinceLastPlayed();
		int getNumberOfPurchases();
		int getNumberOfSessions();
		float getSessionPercentile();
		float getSpendPercentile();
	}

	public interface Stats
	{
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
	}

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats();
	}
}
