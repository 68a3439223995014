/*
 * Gathers a person's short statistics, biography HTML and achievements.
 */
using System.Collections.Generic;

namespace Meldabex.API.Models
{
    public class TeamPersonInfo
    {
        public List<StatsParameter> ShortStatistic { get; set; }

        public string BiographyHtml { get; set; }

        public List<Achievement> Achievements { get; set; }
    }
}
