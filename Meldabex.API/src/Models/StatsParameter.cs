namespace Meldabex.API.Models
{
    /// <summary>
    /// A statistic: of a match (Title with a value per team) or of a person (Icon, Value and
    /// ValueName).
    /// </summary>
    public class StatsParameter
    {
        public string Title { get; set; }

        public StatsParameterValue HomeTeam { get; set; }

        public StatsParameterValue OnTheRoadTeam { get; set; }

        /// <summary>
        /// Base64 image.
        /// </summary>
        public string Icon { get; set; }

        public string Value { get; set; }

        public string ValueName { get; set; }
    }
}
