/*
 * Groups the players of one team section under its name and formation.
 */
using System.Collections.Generic;

namespace Meldabex.API.Models
{
    public class TeamGroup
    {
        public string GroupName { get; set; }

        /// <summary>
        /// The formation, e.g. "4-4-2".
        /// </summary>
        public string GameScheme { get; set; }

        public List<TeamPlayer> Players { get; set; }
    }
}
