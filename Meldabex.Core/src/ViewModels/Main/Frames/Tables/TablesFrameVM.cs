/*
 * Holds the tournament tables shown in one frame. SetModel is the entry point: a null list marks
 * the frame unavailable, and otherwise each tournament becomes a TableTournamentItemVm that is
 * loaded in turn. Tournaments that end up with data are merged into the first item, whose tabs
 * become each one's first group, and the tab matching the championship id is preselected. The
 * commands forward view selection: a tab choice goes to that merged first item, and an index
 * change selects the item at that index.
 */
using Meldabex.API.Services.Implementation;
using Meldabex.Core.ViewModels.Tables.Items;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldabex.Core.ViewModels.Main.Frames.Tables
{
    public class TablesFrameVM : MvxViewModel
    {
        /// <summary>
        /// Set only by the second constructor and null otherwise. It is passed to every tournament
        /// item so their excerpts can include the opponent.
        /// </summary>
        private string _opposingTeamId;
        private IMvxCommand<TTGroupItemVm> selectionChangedCmd;
        private IMvxCommand<int> selectedItemIndexChangedCmd;

        public IMvxCommand<TTGroupItemVm> SelectionChangedCmd => selectionChangedCmd ??= new MvxCommand<TTGroupItemVm>(OnSelectionChanged);
        public IMvxCommand<int> SelectedItemIndexChangedCmd => selectedItemIndexChangedCmd ??= new MvxCommand<int>(OnSelectedItemIndexChanged);

        private bool isAvailable = false;
        public bool IsAvailable
        {
            get => isAvailable;
            set => SetProperty(ref isAvailable, value);
        }

        private MvxObservableCollection<TableTournamentItemVm> items;
        public MvxObservableCollection<TableTournamentItemVm> Items
        {
            get => items;
            set => SetProperty(ref items, value);
        }

        private TableTournamentItemVm selectedItem;
        public TableTournamentItemVm SelectedItem
        {
            get => selectedItem;
            set => SetProperty(ref selectedItem, value);
        }


        protected IMvxNavigationService NavigationService { get; }

        public TablesFrameVM(IMvxNavigationService navigationService)
        {
            NavigationService = navigationService;
        }



        public TablesFrameVM(IMvxNavigationService navigationService, string oposingTeamId)
        {
            NavigationService = navigationService;
            _opposingTeamId = oposingTeamId;
        }

        /// <summary>
        /// Items is replaced with a new collection on every call, so earlier tables are dropped
        /// before loading starts.
        /// </summary>
        private async Task SetupItems(List<Tournament> model, string teamId, string seasonId, string championshipId)
        {
            // An empty list leaves Items empty, so no tables are shown.
            var initialItems = model.Select(t => SetupItem(t, teamId, seasonId)).ToList();
            Items = new MvxObservableCollection<TableTournamentItemVm>();
            if (initialItems.Count == 0) return;
            // The first item is shown at once while the others load, then replaced in place with the
            // merged tabs once loading finishes.
            Items.Add(initialItems.First());

            var itemsWithData = new List<TableTournamentItemVm>();
            foreach (var item in initialItems)
            {
                // Each load finishes before the next one starts. A tournament still without data
                // afterwards gets no tab.
                await item.StartIfNeededAsync();
                if (item.HasData)
                {
                    itemsWithData.Add(item);
                }
            }

            // This stays null when no tournament has data, while the first item remains listed.
            SelectedItem = default;
            if (itemsWithData.Count > 0)
            {
                var ttTabs = new List<TTGroupItemVm>();
                foreach (var item in itemsWithData)
                {
                    // Only each tournament's first group becomes a tab, captioned with the
                    // tournament's tab text.
                    var tab = item.Items.First();
                    tab.Tab = item.Tab;
                    tab.IsSelected = item.Model.Id == championshipId;
                    ttTabs.Add(tab);
                }

                // The first tournament is used as the container even if it loaded no data. Its own
                // groups are replaced by the collected tabs.
                var target = initialItems.First();
                target.Items = new MvxObservableCollection<TTGroupItemVm>(ttTabs);
                // When no tournament Id equals championshipId, the first tab is selected.
                var selectedTTTab = target.Items.FirstOrDefault(x => x.IsSelected) ?? target.Items[0];
                target.SelectedItem = selectedTTTab;
                // Assigning the same object back raises a replace notification, so bound lists
                // pick up the new tabs.
                Items[0] = target;
                SelectedItem = Items[0];
            }
        }

        private void OnSelectionChanged(TTGroupItemVm item)
        {
            // Every tab lives in the merged first item, so the selection is applied there.
            Items[0].SelectedItem = item;
        }

        private TableTournamentItemVm SetupItem(Tournament model, string teamId, string seasonId)
        {
            return new TableTournamentItemVm(teamId, _opposingTeamId, seasonId, model);
        }

        private void OnSelectedItemIndexChanged(int obj)
        {
            // An index out of range, or a null Items, selects nothing.
            SelectedItem = Items?.ElementAtOrDefault(obj);
        }

        public async Task SetModel(List<Tournament> model, string teamId, string seasonId, string championshipId)
        {
            // An empty list still counts as available but shows no tables. A null list leaves the
            // current Items untouched.
            IsAvailable = model != null;
            if (IsAvailable) await SetupItems(model, teamId, seasonId, championshipId);
        }
    }
}
