/*
 * One standings row. Most values read straight through to the TeamResultInfo, so they reflect that
 * model at each read. Even and ShowTopDivider are settable flags: Even comes from the group's
 * alternating index, and ShowTopDivider is off by default.
 */
using Meldabex.API.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Matches.Match;
using MvvmCross.ViewModels;
using MvvmCross.Commands;

namespace Meldabex.Core.ViewModels.Tables.Items
{
    public class TablesTeamItemVm : BasePageViewModel
    {
        internal TeamResultInfo Model { get; }

        public int Position => Model.Position;
        public string IconBase64 => Model.Icon;
        public string Name => Model.Name;
        public int Matches => Model.Matches;
        public int GoalsScoredAndConceded => Model.GoalsScoredAndConceded;
        public int Points => Model.Points;
        public int Wins => Model.Wins;
        public int Draws => Model.Draws;
        public int Defeats => Model.Defeats;
        public int GoalsScored => Model.GoalsScored;
        public int GoalsConceded => Model.GoalsConceded;
        public bool Even { get; set; }
        public bool IsOurTeam => Model.IsOurTeam;
        public bool ShowTopDivider { get; set; } = false;

        public TablesTeamItemVm(TeamResultInfo model, bool even)
        {
            Model = model;
            Even = even;
        }
    }
}
