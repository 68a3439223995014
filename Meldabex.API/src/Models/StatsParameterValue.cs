namespace Meldabex.API.Models
{
    /// <summary>
    /// One team's side of a match statistic: the text shown and, where it applies, its share.
    /// </summary>
    public class StatsParameterValue
    {
        public string Value { get; set; }

        public float? Percent { get; set; }
    }
}
