/*
 * Holds one match as a plain carrier with settable properties and no checks. It covers ids and
 * tournament names, tour and status, date, stadium, both teams, score, Winline and Gdrive data,
 * and broadcast, ticket and share links.
 */
using System;

namespace Meldabex.API.Models
{
    public class Match
    {
        public string Id { get; set; }

        public string SeasonId { get; set; }

        public string TournamentId { get; set; }

        public string TournamentName { get; set; }

        public string Tour { get; set; }

        public TourStyle TourStyle { get; set; }

        public MatchStatus Status { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset along with the instant, unlike the MatchDate text.
        /// </summary>
        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// The date as display text, kept beside Date as the server sends it.
        /// </summary>
        public string MatchDate { get; set; }

        public string Stadium { get; set; }

        public bool IsOurTeamHomeMatch { get; set; }

        public MatchTeam HomeTeam { get; set; }

        public MatchTeam OnTheRoadTeam { get; set; }

        public Score Score { get; set; }

        public Winline Winline { get; set; }

        public Gdrive Gdrive { get; set; }

        public string BuyTicketsUrl { get; set; }

        public string VideoBroadcastUrl { get; set; }

        public string RadioBroadcastUrl { get; set; }

        public string TranslationsUrl { get; set; }

        public string ShareUrl { get; set; }
    }
}
