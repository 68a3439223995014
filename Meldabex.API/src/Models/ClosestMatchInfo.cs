/*
 * Holds a match's ids with its team, season and tour, plus tour style, ticket type, buttons and a
 * best-player display flag, with no logic.
 */
namespace Meldabex.API.Models
{
    public class ClosestMatchInfo
    {
        public string MatchId { get; set; }

        public string TeamId { get; set; }

        public string SeasonId { get; set; }

        public string TourId { get; set; }

        public TourStyle TourStyle { get; set; }

        public MatchTicketType MatchTicketType { get; set; }

        public MatchButton[] Buttons { get; set; }

        public bool ShowGDriveBestPlayer { get; set; }
    }
}
