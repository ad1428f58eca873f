// Stand-in for the Com.Google.Android.Gms Java-binding wrappers (shipped with the Google Play Games plugin)
// that the vendored files in src/Com refer to but src lacks. Plain declarations only.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}

	// The plugin constrains R to Result; Result lives in src (another assembly), so no constraint here.
	public class PendingResult<R>
	{
	}

	public class Status
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
