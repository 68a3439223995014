namespace Meldabex.Core.Models
{
    /// <summary>
    /// Unknown is 0, so an unset position reads as Unknown in IAdService.Parameters.
    /// </summary>
    public enum AFBannerPosition
    {
        Unknown,
        Splash,
        Main,
        Main2,
        News,
        News2,
        Photos,
        Videos,
        Media,
        Media2,
        MatchInstagram,
        MatchTwitter,
        MatchCenterLiveInGame,
        MatchCenterLiveBeforeGame,
        MatchCenterСompositionInGame,
        MatchCenterStatisticsInGame,
        MatchCenterStatisticsBeforeGame,
        MatchCenterMainAfterGame,

        // Bounds of the match-center range that IsFromMatchCenter checks: the first and the last
        // MatchCenter* position.
        OverflowPost = MatchCenterLiveInGame,
        PendingPlayerstat = MatchCenterMainAfterGame
    }
}
