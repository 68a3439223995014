/*
 * Wraps a match item view model for calendar display, exposing its date and home-match flag, with
 * MatchItem null when the argument isn't a MatchItemVM.
 */
namespace Meldabex.Core.ViewModels.Matches.Items
{
    public class MatchCalendarEvent
    {
        public System.DateTimeOffset Date => MatchItem.Date;
        public bool IsOurTeamHomeMatch => MatchItem?.IsOurTeamHomeMatch ?? false;
        public MatchItemVM MatchItem { get; }

        public MatchCalendarEvent(IMatchItemVM matchItemVM)
        {
            MatchItem = matchItemVM as MatchItemVM;
        }
    }
}
