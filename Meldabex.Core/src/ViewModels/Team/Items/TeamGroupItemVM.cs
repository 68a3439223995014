/*
 * Groups players under their group name, upper-cased with the invariant culture, and wraps each
 * player in a TeamItemVM in source order.
 */
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Team.Items
{
    public class TeamGroupItemVM : MvxViewModel
    {
        public string Title { get; }
        public List<TeamItemVM> Items { get; }
        public bool IsDark { get; set; }

        public TeamGroupItemVM(TeamGroup playersGroup)
        {
            Title = playersGroup.GroupName.ToUpperInvariant();
            // A null or empty player list still yields an empty Items list, so Items is never
            // null.
            if (playersGroup.Players != null && playersGroup.Players.Any())
            {
                Items = new List<TeamItemVM>(playersGroup.Players.Select(x => SetupItem(x)));
            }
            else
            {
                Items = new List<TeamItemVM>();
            }
        }

        private TeamItemVM SetupItem(TeamPlayer player)
        {
            return new TeamItemVM(player);
        }
    }
}
