using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// One stage of a knockout grid, e.g. the quarter-finals.
    /// </summary>
    public class MatchesGridGroup
    {
        public string StageName { get; set; }

        public List<MatchesGridDuelsInfo> Duels { get; set; }
    }
}
