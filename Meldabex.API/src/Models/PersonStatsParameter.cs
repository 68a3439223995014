/*
 * Pairs a statistic's title with its value, both kept as text.
 */
namespace Meldabex.API.Models
{
    public class PersonStatsParameter
    {
        public string Title { get; set; }

        public string Value { get; set; }
    }
}
