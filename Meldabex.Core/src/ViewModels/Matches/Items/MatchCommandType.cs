/*
 * Internal command kinds for match items, with Unknown as zero.
 */
namespace Meldabex.Core.ViewModels.Matches.Items
{
    enum MatchCommandType
    {
        Unknown,
        Tickets,
        TvBroadcast,
        VideoReview,
        Winline,
        Setgtings,
        WinlineKoef
    }
}
