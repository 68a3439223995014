namespace Meldabex.API.Models
{
    /// <summary>
    /// The score right after a match center event.
    /// </summary>
    public class MatchEventScore
    {
        public int? HomeTeam { get; set; }

        public int? OnTheRoadTeam { get; set; }
    }
}
