/*
 * Builds a standings group for one GroupInfo. It keeps the group, the tour style and the opposing
 * team id, and uses the group title as the tab label. SetupItems turns each team into a row with
 * alternating shading; it is virtual and runs from the constructor only when the team list has
 * entries.
 */
using System;
using System.Linq;
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Tables.Items
{
    public class TTTeamGroupItemVm : TTGroupItemVm
    {
        internal GroupInfo Model { get; }

        protected string OpposingTeamId { get; set; }
        public int? StartSeparateBeforeIndex { get; protected set; }
        public string MatchesCountText => Resources.Tables.TablesResources.TournamentMatches;
        public string PointText => Resources.Tables.TablesResources.TournamentPoints;
        public string TeamText => Resources.Tables.TablesResources.TournamentTeam?.ToUpper();

        public TourStyle TourStyle { get; set; }

        public TTTeamGroupItemVm(GroupInfo model, TourStyle tourStyle, string opposingTeamId)
        {
            OpposingTeamId = opposingTeamId;
            TourStyle = tourStyle;
            Model = model;
            Tab = model.Title;
            if (!model.Teams.IsNullOrEmpty())
            {
                SetupItems(model);
            }
        }

        protected virtual void SetupItems(GroupInfo model)
        {
            // Even comes from each team's list index, so indices 0, 1 and 2 give true, false and
            // true. IndexOf returns the first match, so a team listed twice gets the flag of its
            // first position.
            Items = new MvxObservableCollection<TablesTeamItemVm>(model.Teams.Select(x => new TablesTeamItemVm(x, model.Teams.IndexOf(x) % 2 == 0)));
        }
    }
}
