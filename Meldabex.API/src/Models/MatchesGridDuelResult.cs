namespace Meldabex.API.Models
{
    /// <summary>
    /// The goals of each team in one leg of a duel, as display text.
    /// </summary>
    public class MatchesGridDuelResult
    {
        public string HomeTeam { get; set; }

        public string OnTheRoadTeam { get; set; }
    }
}
