/*
 * A table-section card that shows at most the first two matches of a group and offers two
 * navigations. Selecting a coming-match item pushes that match's page. The "all table" command
 * clears the stack and opens the full tables screen for the stored team and tournament. The
 * navigation service is resolved from the IoC container each time a command runs, not injected.
 */
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.ViewModels.Main.Items;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Tables;
using Meldabex.Core.ViewModels.Tables.Items;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Meldabex.Core.ViewModels.Main.Frames.Tables
{
    public class TableMatchGroupItemVm : TTMatchGroupItemVm
    {
        private IMvxCommand _selectionChangedCommand;
        public string TeamId { get; set; }
        public string TournamentId { get; set; }
        public TourStyle TourStyle { get; set; }

        /// <summary>
        /// Only the first two matches are passed to the base class, so a longer list is cut to two.
        /// The list itself must not be null, because Take would throw.
        /// </summary>
        public TableMatchGroupItemVm(MatchInfo model, List<Match> matches)
            : base(model, matches.Take(2).ToList()) { }

        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
                                                      (_selectionChangedCommand =
                                                          new MvxCommand<object>(OnSelectionChanged));

        private IMvxCommand allTableCmd;
        /// <summary>
        /// TeamId and TournamentId are read when the command runs, so they must be set before the
        /// user taps it.
        /// </summary>
        public IMvxCommand AllTableCmd =>
            allTableCmd ??
            (allTableCmd = new MvxCommand(
                () =>
                    Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                        .Navigate<TablesViewModel>(new TablesBundle(NavigationType.ClearAndPush, TeamId, TournamentId))));

        public string AllTableText => MainResources.AllTable.ToUpper();

        /// <summary>
        /// Only ComingMatchItemVm selections navigate. Any other object, including null, is
        /// ignored.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            if (obj is ComingMatchItemVm matchItemViewModel)
                Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                    .Navigate<MatchViewModel>(new MatchBundle(NavigationType.Push, matchItemViewModel.Model.Id));
        }
    }
}
