/*
 * Pairs a group title with its list of team table rows.
 */
using System.Collections.Generic;

namespace Meldabex.API.Models
{
    public class GroupInfo
    {
        public string Title { get; set; }

        public List<TeamResultInfo> Teams { get; set; }
    }
}
