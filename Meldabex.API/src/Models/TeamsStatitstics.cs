namespace Meldabex.API.Models
{
    /// <summary>
    /// A team's table place and its form, the results of its last matches.
    /// </summary>
    public class TeamsStatitstics
    {
        public string TeamId { get; set; }

        public int Place { get; set; }

        public PreviousPlaceType PreviousPlace { get; set; }

        public StatType[] Stat { get; set; }
    }
}
