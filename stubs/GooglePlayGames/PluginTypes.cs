// Stand-in for types of the Google Play Games plug-in and its Android bindings that the
// project's plug-in files name without using any member: declared only, no members.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { }
	public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.Native.Cwrapper
{
	public static class Types { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient { }
	public class PendingResult<R> { }
	public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}
