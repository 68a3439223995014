/*
 * Shows the user's selected episodes with an optional filter by podcast. When nothing is selected,
 * it shows up to three new episodes instead. Every load goes through LoadDataAsync, which runs on
 * initialization, on each filter change and on each selected-list update event from the manager.
 * The event subscription is made in the constructor and removed in ViewDestroy, so the manager
 * holds this view model only while its view exists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using Meldabex.API.Models.Podcasts;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Filter;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using MvxAsyncCommand = MvvmCross.Commands.MvxAsyncCommand;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts
{
    public class MediaSelectedEpisodesViewModel : BasePageViewModel
    {
        #region Ctor

        public MediaSelectedEpisodesViewModel(IPodcastsManager podcastsManager)
        {
            this.podcastsManager = podcastsManager;
            podcastsManager.UpdateSelectedEpisodesEvent += PodcastsManagerUpdateSelectedEpisodesEvent;

            VmNavigationType = NavigationType.Push;

            NewEpisodesItems = new MvxObservableCollection<EpisodeItemViewModel>();
            SelectedEpisodesItems = new MvxObservableCollection<EpisodeItemViewModel>();

            // The filter starts on an item with id "0", which LoadDataAsync treats as showing all
            // podcasts.
            Filter = new FilterViewModel<FilterCategoryItemViewModel>
            {
                Title = "Выберите рубрику",
                OnSelectionChanged = FilterSelectionChanged,
                SelectedItem = new FilterCategoryItemViewModel { Id = "0", Title = "Все" }
            };

            ShowGalleryEpisodesCommand = new MvxAsyncCommand(ShowGalleryEpisodesAsync);

            // Tapping a row passes the tap on to that row's own show command.
            SelectionChangedCommand = new MvvmCross.Commands.MvxAsyncCommand<EpisodeItemViewModel>(SelectionChanged);
        }

        #endregion

        #region BackingFields

        private readonly IPodcastsManager podcastsManager;
        /// <summary>
        /// Tracks whether SelectedEpisodesItems has any rows after a load, so it is false for the
        /// new-episodes fallback.
        /// </summary>
        private bool isHaveSelectedEpisodes;
        private bool showFilter;

        #endregion

        #region Properties

        public MvxObservableCollection<EpisodeItemViewModel> NewEpisodesItems { get; }

        public MvxObservableCollection<EpisodeItemViewModel> SelectedEpisodesItems { get; }

        public FilterViewModel<FilterCategoryItemViewModel> Filter { get; }

        public bool IsHaveSelectedEpisodes
        {
            get => isHaveSelectedEpisodes;
            set => SetProperty(ref isHaveSelectedEpisodes, value);
        }

        public bool ShowFilter
        {
            get => showFilter;
            set => SetProperty(ref showFilter, value);
        }

        #endregion

        #region Commands

        public ICommand ShowGalleryEpisodesCommand { get; }
        public ICommand SelectionChangedCommand { get; }

        #endregion

        #region IVmLifeCycle implementation

        public override Task Initialize() => LoadDataAsync();

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            podcastsManager.UpdateSelectedEpisodesEvent -= PodcastsManagerUpdateSelectedEpisodesEvent;
        }

        #endregion

        #region Specific controller methods

        private async Task LoadDataAsync()
        {
            try
            {
                Loading = true;

                var result = await podcastsManager.LoadSelectedEpisodesAsync(OnUnbindCTS.Token);

                if (result != null && result.Any())
                {
                    // Categories come from all selected episodes before any filtering: one per
                    // podcast id, titled with the first episode's podcast title. For episodes from
                    // podcasts 5, 5 and 7 this gives two categories, "5" and "7".
                    var categories = result.GroupBy(x => x.PodcastId)
                        .Select(x => new FilterCategoryItemViewModel
                        {
                            Id = x.Key.ToString(),
                            Title = x.FirstOrDefault()?.PodcastTitle
                        }).ToList();

                    // When a specific podcast is chosen, the list narrows to that podcast. If none
                    // of its episodes are still selected, the filter falls back to its first item
                    // and the full list is shown.
                    if (Filter.SelectedItem != null && Filter.SelectedItem.Id != "0")
                    {
                        var selectedResult = result.Where(x => x.PodcastId.ToString() == Filter.SelectedItem.Id).ToList();
                        
                        if (selectedResult.Count > 0)
                            result = selectedResult;
                        else
                            Filter.SelectedItem = Filter.Items.FirstOrDefault();
                    }

                    // The filter is shown only when episodes span two or more podcasts, with the
                    // "0" item put first, so the example above gives three items. With one podcast
                    // the filter is hidden and its items are not reinitialized.
                    if (categories.Count() > 1)
                    {
                        categories.Insert(0, new FilterCategoryItemViewModel { Id = "0", Title = "Все" });
                        Filter.Initialize(categories.ToArray(), false);
                        ShowFilter = true;
                    }
                    else
                        ShowFilter = false;
                    
                    // The two lists never hold rows at the same time: filling one clears the
                    // other.
                    NewEpisodesItems.Clear();
                    SelectedEpisodesItems.SwitchTo(result.Select(episode => new EpisodeItemViewModel(episode, true)));
                }
                else
                {
                    // Fallback when nothing is selected: only the first three new episodes are
                    // shown.
                    var newEpisodes = await podcastsManager.LoadNewEpisodesAsync(OnUnbindCTS.Token);

                    SelectedEpisodesItems.Clear();
                    NewEpisodesItems.SwitchTo(newEpisodes
                        .Take(3)
                        .Select(episode => new EpisodeItemViewModel(episode, true)));
                }

                // Set once per successful load from whichever list was filled. A caught failure
                // leaves the previous value.
                IsHaveSelectedEpisodes = SelectedEpisodesItems.Count > 0;
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Reached after a success or a caught failure, so the loading state is cleared either
            // way.
            Loading = false;
        }

        /// <summary>
        /// The episode id and update type are ignored, so any change to the selected list reloads
        /// the whole screen. The reload is started without being awaited.
        /// </summary>
        private void PodcastsManagerUpdateSelectedEpisodesEvent(int id, TypeUpdateSelectedEpisodes typeUpdate)
        {
            LoadDataAsync().ConfigureAwait(false);
        }

        private void FilterSelectionChanged(FilterCategoryItemViewModel category)
        {
            LoadDataAsync().ConfigureAwait(false);
        }

        private Task ShowGalleryEpisodesAsync() => NavigationService.Navigate<NewEpisodesViewModel>();

        private async Task SelectionChanged(EpisodeItemViewModel model)
        {
            // Only an MvxAsyncCommand is awaited; a show command of any other type is not run.
            if (model.ShowCommand is MvxAsyncCommand command)
                await command.ExecuteAsync();
        }
        #endregion
    }
}
