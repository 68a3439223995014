/*
 * Builds the display model for one matchup row. Both teams are wrapped in TeamFrame, and the
 * indicator flag comes from WithOurTeam. Each entry of the model's Results becomes a
 * DuelsParameter that carries the two teams' strings.
 */
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.Tables.Items
{
    public class DuelsItemVm
    {
        public TeamFrame HomeTeam { get; set; }

        public TeamFrame OnTheRoadTeam { get; set; }

        public bool IndicatorVisible { get; set; }

        public List<DuelsParameter> Parameters { get; set; }

        public bool HugeSpace { get; set; }

        public DuelsItemVm(MatchesGridDuelsInfo model, bool hugeSpace)
        {
            HugeSpace = hugeSpace;
            HomeTeam = new TeamFrame(model.HomeTeam);
            OnTheRoadTeam = new TeamFrame(model.OnTheRoadTeam);
            IndicatorVisible = model.WithOurTeam;
            var paramsCount = model.Results.Count;
            // Highlight is set where IndexOf equals Results.Count - 1. With three results, the
            // entry at index 2 is marked and the entries at indices 0 and 1 are not.
            Parameters = new List<DuelsParameter>(
                model.Results.Select(
                    x => new DuelsParameter
                    {
                        HomeTeam = x.HomeTeam,
                        OnTheRoadTeam = x.OnTheRoadTeam,
                        Highlight = model.Results.IndexOf(x) == paramsCount - 1
                    }
                )
            );
        }

        public class DuelsParameter
        {
            public string HomeTeam { get; set; }
            
            public string OnTheRoadTeam { get; set; }

            public bool Highlight { get; set; }
        }
    }
}
