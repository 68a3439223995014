/*
 * Describes one side of a match: id, names, city, country, logo and whether it is our team.
 */
namespace Meldabex.API.Models
{
    public class MatchTeam
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Abbreviation { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Logo { get; set; }

        public bool IsOurTeam { get; set; }
    }
}
