/*
 * Player statistics screen: Start sets Started and launches LoadContent on a background task.
 * LoadContent fetches the seasons for TeamId and the player and hands them to the Seasons frame.
 * It then fetches statistics for the frame's selected season and rebuilds Items as one group per
 * returned entry. Later season picks come back through the frame's OnSelectionChanged callback and
 * reload only the statistics, so the frame's selection is the state both paths share.
 */
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.ViewModels.Team.Person.Pages.Stats.Items;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Team;
using ConnectionBase.Exceptions;
using System;
using Meldabex.API.Services;

namespace Meldabex.Core.ViewModels.Team.Person.Pages
{
    /// <summary>
    /// Statistics page for players. It loads the seasons first and then the statistics for the
    /// selected season.
    /// </summary>
    public class PersonStatsPageViewModel : BasePageViewModel, IPersonPageViewModel
    {
        /// <summary>
        /// Built on first read and cached in the field, so every binding gets the same command
        /// instance.
        /// </summary>
        private IMvxCommand _seasonsPickerCommand;
        public IMvxCommand SeasonsPickerCommand => _seasonsPickerCommand ??
           (_seasonsPickerCommand = new MvxCommand(() =>
           {
               // Toggles the visibility of the season picker.
               PickerVisible = !PickerVisible;
           }));

        public PersonPageType Type => PersonPageType.Statistics;
        public bool Started { get; private set; }

        public TitleCategoriesFrame Seasons { get; }

        public string TeamId { get; }
        public TeamPlayer Model { get; }

        private MvxObservableCollection<PersonStatsGroupItemVM> _items;
        public MvxObservableCollection<PersonStatsGroupItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private bool _pickerVisible;
        public bool PickerVisible
        {
            get => _pickerVisible;
            set => SetProperty(ref _pickerVisible, value);
        }

        private readonly ITeamsService _apiService;

        /// <summary>
        /// Stores its inputs and wires the season callback; no request is made until Start runs.
        /// </summary>
        public PersonStatsPageViewModel(ITeamsService apiService, string teamId, TeamPlayer model)
        {
            TeamId = teamId;
            Model = model;
            Seasons = new TitleCategoriesFrame(TeamResources.PersonStatsSeason)
            {
                OnSelectionChanged = OnSeasonSelectionChanged
            };
            // Starts empty so bindings see a non-null collection before the first load finishes.
            Items = new MvxObservableCollection<PersonStatsGroupItemVM>();
            _apiService = apiService;
        }

        private async Task LoadContent()
        {
            Loading = true;
            try
            {
                List<Category> seasons = await _apiService.LoadPlayerSeasons(TeamId, Model.Id);

                // With no seasons, no statistics request is made and the list stays empty.
                if (!seasons.IsNullOrEmpty())
                {
                    Seasons.Init(seasons);

                    // LoadStatsContent catches its own errors, so the catch blocks below mainly
                    // cover the seasons request and Init.
                    await LoadStatsContent();
                }
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Reached after either catch block, so the loading indicator also clears when a
            // request fails.
            Loading = false;
        }

        private async Task LoadStatsContent()
        {
            try
            {
                // This reads the selected season that Seasons.Init set. The first call must come
                // after Init.
                Dictionary<string, List<PersonStatsParameter>> statistics = await _apiService.LoadPlayerStatistics(Seasons.SelectedItem.ID, Model.Id);

                // An empty result clears the previous season's groups from the screen.
                if (!statistics.IsNullOrEmpty())
                {
                    // Assigning a new collection rather than editing the old one raises a single
                    // Items change, and the groups keep the dictionary's enumeration order.
                    Items = new MvxObservableCollection<PersonStatsGroupItemVM>(statistics.Select(x => SetupItem(x)));
                }
                else
                {
                    Items = new MvxObservableCollection<PersonStatsGroupItemVM>();
                }
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        /// <summary>
        /// Passes each entry's key and parameter list to the group unchanged.
        /// </summary>
        private PersonStatsGroupItemVM SetupItem(KeyValuePair<string, List<PersonStatsParameter>> x)
        {
            return new PersonStatsGroupItemVM(x.Key, x.Value);
        }

        /// <summary>
        /// Async void, because the frame calls it as a callback. Errors are caught inside
        /// LoadStatsContent.
        /// </summary>
        private async void OnSeasonSelectionChanged(Category season)
        {
            // Only the statistics request runs here; the season list is not fetched again.
            Loading = true;
            await LoadStatsContent();
            Loading = false;
        }

        public override void Start()
        {
            base.Start();

            Started = true;
            // Start returns without waiting, and the load runs on a thread-pool task.
            Task.Run(LoadContent);
        }
    }
}
