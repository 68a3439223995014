namespace Meldabex.API.Models
{
    /// <summary>
    /// A user's predicted score of one match.
    /// </summary>
    public class TotalizatorMatch
    {
        public string MatchId { get; set; }

        public int? HomeTeamScore { get; set; }

        public int? OtrTeamScore { get; set; }
    }
}
