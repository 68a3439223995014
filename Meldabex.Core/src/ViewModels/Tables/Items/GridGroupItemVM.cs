/*
 * Turns one stage group of the matches grid into a named list of DuelsItemVm rows, passing the
 * same hugeSpace flag to every row in the group.
 */
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.Tables.Items
{
    public class GridGroupItemVm
    {
        public string Name { get; set; }

        public List<DuelsItemVm> Items { get; set; }

        public GridGroupItemVm(MatchesGridGroup model, bool hugeSpace)
        {
            Name = model.StageName;
            Items = new List<DuelsItemVm>(model.Duels.Select(x => new DuelsItemVm(x, hugeSpace)));
        }
    }
}
