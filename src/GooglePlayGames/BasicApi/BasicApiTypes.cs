/*
 * Defines basic API options: data source choice, popup gravity, leaderboard collection and start
 * position, and an invitation delegate.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly,
    }

    /// <summary>
    /// The values equal Android's Gravity constants, for example TOP is 48 (0x30) and BOTTOM is 80
    /// (0x50).
    /// </summary>
    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    /// <summary>
    /// Both leaderboard enums start at 1, so zero is not a member of either.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }
}
