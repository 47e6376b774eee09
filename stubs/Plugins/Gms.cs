// Plain stand-in for Google Play services' Java-side types: empty types so the interfaces in src/Com compile.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status {}

	public class PendingResult<R> {}

	public class GoogleApiClient {}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject {}
}
