/*
 * Builds the short standings excerpt for one group of a tournament table, and a command that opens
 * the full table. The SetupItems override picks which rows to show. In a league with an opposing
 * team, it keeps the top four, our team and the opponent, and marks where positions stop being
 * consecutive. Otherwise it shows a window of up to five rows that starts two places above our
 * team. TeamId and TournamentId are filled in by the creator after construction and are read when
 * the command runs.
 */
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.ViewModels.Tables;
using Meldabex.Core.ViewModels.Tables.Items;


using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Linq;

namespace Meldabex.Core.ViewModels.Main.Frames.Tables
{
    public class TableTeamGroupItemVm : TTTeamGroupItemVm
    {
        private const int FirstLiderTeamsAmount = 4;
        private const int MinTeamsAmount = 4;

        private IMvxCommand allTableCmd;

        public string TeamId { get; set; }
        public string TournamentId { get; set; }

        /// <summary>
        /// The command is created once, but it reads TeamId and TournamentId each time it runs, so
        /// values assigned after construction are the ones used. The navigation service is resolved
        /// from the container on each run.
        /// </summary>
        public IMvxCommand AllTableCmd => allTableCmd ??= new MvxCommand(() =>
        {
            var bundle = new TablesBundle(NavigationType.ClearAndPush, TeamId, TournamentId);
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<TablesViewModel>(bundle);
        });

        private IMvxCommand _allStatisticsCommand;
        public IMvxCommand AllStatisticsCommand
        {
            get => _allStatisticsCommand;
            set => SetProperty(ref _allStatisticsCommand, value);
        }

        /// <summary>
        /// ToUpper uses the current culture's casing rules.
        /// </summary>
        public string AllTableText => MainResources.AllTable.ToUpper();

        public TableTeamGroupItemVm(GroupInfo model, TourStyle tourStyle, string opposingTeamId) : base(model, tourStyle, opposingTeamId)
        {
        }

        protected override void SetupItems(GroupInfo model)
        {
            // The first team flagged IsOurTeam anchors the excerpt. Its index counts only in a
            // league; otherwise, or when no team is flagged, the anchor is index 0.
            var team = model.Teams.FirstOrDefault(t => t.IsOurTeam);
            var teamPosition = team != null && TourStyle == TourStyle.League ? model.Teams.IndexOf(team) : 0;
            // This keeps two rows above our team and clamps at the top. For example, index 6
            // starts at 4, and index 1 starts at 0.
            var firstPosition = teamPosition - 2 >= 0 ? teamPosition - 2 : 0;


            if (OpposingTeamId != null && TourStyle == TourStyle.League)
            {
                // This is null when the opposing id is not in this group.
                var opposingTeam = model.Teams.FirstOrDefault(t => t.Id == OpposingTeamId);

                var teamsResultList = model.Teams.Take(FirstLiderTeamsAmount).ToList();

                // Our team and the opponent are appended only when the top four do not already
                // contain them, so neither appears twice.
                if (!teamsResultList.Contains(team)) teamsResultList.Add(team);
                if (!teamsResultList.Contains(opposingTeam)) teamsResultList.Add(opposingTeam);

                // Pads a list the top teams did not fill, only from a group that has that many
                // teams; a group of fewer than four shows them all.
                if (teamsResultList.Count < MinTeamsAmount && model.Teams.Count >= FirstLiderTeamsAmount)
                {
                    var thirdPlaceTeam = model.Teams[FirstLiderTeamsAmount - 1];
                    teamsResultList.Add(thirdPlaceTeam);
                }

                // The loop walks downward and never checks index 0, so the last assignment is the
                // lowest row whose Position differs from its index + 1. For positions 1,2,3,4,7,9
                // it sets 5 and then 4, and the divider goes above position 7. When every row
                // matches, StartSeparateBeforeIndex keeps its previous value.
                for (int i = teamsResultList.Count - 1; i > 0; i--)
                {
                    if (!(teamsResultList[i]?.Position == (i + 1))) StartSeparateBeforeIndex = i;
                }

                var teamsVms = new System.Collections.Generic.List<TablesTeamItemVm>();
                for (int i = 0; i < teamsResultList.Count; i++)
                {
                    var t = teamsResultList[i];
                    // The flag alternates by position within this excerpt, and only the row at the
                    // break index gets a top divider.
                    teamsVms.Add(new TablesTeamItemVm(t, i % 2 == 0) { ShowTopDivider = StartSeparateBeforeIndex == i });
                }

                Items = new MvxObservableCollection<TablesTeamItemVm>(teamsVms);
            }
            else
            {
                // The flag uses each team's index in the full group rather than in the excerpt, so
                // the alternation matches the full table whatever row the window starts on.
                Items = new MvxObservableCollection<TablesTeamItemVm>(
                    model.Teams.Skip(firstPosition).Take(5).Select(x => new TablesTeamItemVm(x, model.Teams.IndexOf(x) % 2 == 0))
                );
            }
        }
    }
}
