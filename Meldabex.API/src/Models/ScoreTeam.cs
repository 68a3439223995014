using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// One side of a score: null Goals means no count is known yet.
    /// </summary>
    public class ScoreTeam
    {
        public int? Goals { get; set; }

        public List<ScorePlayer> Players { get; set; }
    }
}
