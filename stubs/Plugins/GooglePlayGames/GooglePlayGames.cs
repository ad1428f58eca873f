// Stand-in for the Google Play Games plugin types that the vendored files in src/GooglePlayGames
// refer to but src lacks. Plain declarations only (the sign-in itself is stubs/Plugins/SignIn).
namespace GooglePlayGames.OurUtils
{
	// Exists only so that `using GooglePlayGames.OurUtils;` compiles.
	internal static class OurUtilsPlaceholder
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		SuccessCached = -1,
		Success = 0,
		ServiceMissing = 1,
		ServiceVersionUpdateRequired = 2,
		ServiceDisabled = 3,
		SignInRequired = 4,
		InvalidAccount = 5,
		ResolutionRequired = 6,
		NetworkError = 7,
		InternalError = 8,
		ServiceInvalid = 9,
		DeveloperError = 10,
		LicenseCheckFailed = 11,
		Error = 13,
		Interrupted = 14,
		Timeout = 15,
		Canceled = 16,
		ApiNotConnected = 17,
	}

	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		LicenseCheckFailed = -1,
		InternalError = -2,
		NotAuthorized = -3,
		VersionUpdateRequired = -4,
		Timeout = -5,
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}

	public class TurnBasedMatch
	{
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public struct SavedGameMetadataUpdate
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	// Internal in the plugin; public here because src's IClientImpl, in another assembly, returns it.
	public class PlatformConfiguration
	{
	}
}
