/*
 * Supplies table-specific group view models for a tournament item. Team groups become
 * TableTeamGroupItemVm and match groups become TableMatchGroupItemVm. Each gets the item's team id
 * and the tournament's Id.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Tables.Items;

namespace Meldabex.Core.ViewModels.Main.Frames.Tables
{
    public class TableTournamentItemVm : TournamentItemVm
    {
        public TableTournamentItemVm(string teamId, string opposingTeamId, string seasonId, API.Services.Implementation.Tournament model) : base(teamId, opposingTeamId, seasonId, model)
        {
        }

        protected override TTGroupItemVm SetupTeamGroup(TournamentContent content)
        {
            // OpposingTeamId is passed on so a league excerpt can include the opponent's row.
            return new TableTeamGroupItemVm(content.Group, Model.TourStyle, OpposingTeamId) { TeamId = this.TeamId, TournamentId = Model.Id };
        }

        protected override TTGroupItemVm SetupMatchGroup(MatchInfo x)
        {
            return new TableMatchGroupItemVm(x, x.Matches) { TeamId = this.TeamId, TournamentId = Model.Id, TourStyle = Model.TourStyle };
        }
    }
}
