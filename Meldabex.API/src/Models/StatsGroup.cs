/*
 * Groups statistic parameters under one category name.
 */
using System.Collections.Generic;

namespace Meldabex.API.Models
{
    public class StatsGroup
    {
        public string CategoryName { get; set; }

        public List<StatsParameter> Parameters { get; set; }
    }
}
