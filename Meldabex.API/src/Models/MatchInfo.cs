using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// One tour of a tournament schedule and its matches.
    /// </summary>
    public class MatchInfo
    {
        public string TourName { get; set; }

        public List<Match> Matches { get; set; }
    }
}
