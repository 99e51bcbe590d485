// Stand-in for the Google Play Games plugin types that src/GooglePlayGames names. Sign-in and the games services
// are not rebuilt: nothing in the game calls them, so the types are declared without members.
namespace GooglePlayGames
{
	internal interface TokenClient
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
	}

	public enum CommonStatusCodes
	{
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	internal abstract class PlatformConfiguration
	{
	}
}
