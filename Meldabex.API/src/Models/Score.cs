/*
 * Holds the score entries of the home team and the away team.
 */
namespace Meldabex.API.Models
{
    public class Score
    {
        public ScoreTeam HomeTeam { get; set; }

        public ScoreTeam OnTheRoadTeam { get; set; }
    }
}
