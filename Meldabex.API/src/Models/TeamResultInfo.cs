/*
 * Holds one team's figures for a table as plain integers, from position and points to matches
 * played, results and goals.
 */
namespace Meldabex.API.Models
{
    /// <summary>
    /// A team's row in a tournament table.
    /// </summary>
    public class TeamResultInfo
    {
        public string Id { get; set; }

        public int Position { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Base64 image.
        /// </summary>
        public string Icon { get; set; }

        public bool IsOurTeam { get; set; }

        /// <summary>
        /// The result counts are stored apart, and nothing here checks that Wins, Draws and Defeats
        /// add up to Matches.
        /// </summary>
        public int Matches { get; set; }

        public int Wins { get; set; }

        public int Draws { get; set; }

        public int Defeats { get; set; }

        public int GoalsScored { get; set; }

        public int GoalsConceded { get; set; }

        public int GoalsScoredAndConceded { get; set; }

        public int Points { get; set; }
    }
}
