using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// Two teams that meet in one stage of a knockout grid, with the result of each leg.
    /// </summary>
    public class MatchesGridDuelsInfo
    {
        public MatchTeam HomeTeam { get; set; }

        public MatchTeam OnTheRoadTeam { get; set; }

        public bool WithOurTeam { get; set; }

        public List<MatchesGridDuelResult> Results { get; set; }
    }
}
