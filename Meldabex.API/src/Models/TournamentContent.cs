using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// One stage of a tournament: a group table (Group) or a schedule of tours (Matches).
    /// </summary>
    public class TournamentContent
    {
        public TournamentStageType StageType { get; set; }

        public GroupInfo Group { get; set; }

        public List<MatchInfo> Matches { get; set; }
    }
}
