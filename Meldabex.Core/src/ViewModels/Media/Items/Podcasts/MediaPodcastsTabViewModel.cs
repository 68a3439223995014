/*
 * Drives the podcasts tab. Initialization builds three section view models through the IoC
 * container, loads podcast categories into the filter, gives the selected category to the podcasts
 * section, and then reloads every section at once. A later filter change only updates and reloads
 * that one section, which is why it is kept in a field. The work starts on a thread-pool thread,
 * and the awaits that follow use ConfigureAwait(false), so the collection updates are not posted
 * back to the caller's context.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Models;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Resources.News;
using Meldabex.Core.ViewModels.Filter;
using Meldabex.Core.ViewModels.Media.Abstract;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.NewEpisodesSection;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MeldabexPodcastsSection;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts
{
    public class MediaPodcastsTabViewModel : BaseMediaTabViewModel<FilterCategoryItemViewModel>
    {
        #region Values
        
        private readonly IPodcastsManager _podcastsManager;
        
        #endregion

        public MediaPodcastsTabViewModel(IPodcastsManager podcastsManager)
        {
            _podcastsManager = podcastsManager;

            AnalyticsName = "Раздел \"Медиа\" \\ Медиа - Экран Подкасты";
            AnalyticsClass = "Медиа - Экран Подкасты";
            Items = new MvxObservableCollection<RefreshViewModel>();
            
            // The selection callback is synchronous, so it starts the handler's task without
            // awaiting it.
            Filter = new FilterViewModel<FilterCategoryItemViewModel>
            {
                Title = NewsResources.SelectNewsRubric,
                OnSelectionChanged = item => OnCategorySelectionChangedAsync(item).ConfigureAwait(false)
            };
        }

        public override string Title => MenuResources.Podcasts;

        public MvxObservableCollection<RefreshViewModel> Items { get; }

        /// <summary>
        /// Task.Run moves the whole load off the caller's thread. The returned task completes once
        /// all sections have reloaded.
        /// </summary>
        public override Task InitAsync() => Task.Run(LoadContentAsync);

        #region Values

        private MeldabexPodcastsSectionViewModel _meldabexPodcastsSection;

        #endregion
        
        private async Task LoadContentAsync()
        {
            Loading = true;

            // The order here is the display order: buttons, then new episodes, then the podcasts
            // section. The podcasts section instance is also kept for later category changes.
            Items.SwitchTo(new RefreshViewModel[]
            {
                Mvx.IoCProvider.IoCConstruct<MediaPodcastsButtonSectionViewModel>(),
                Mvx.IoCProvider.IoCConstruct<NewEpisodesSectionViewModel>(),
                _meldabexPodcastsSection = Mvx.IoCProvider.IoCConstruct<MeldabexPodcastsSectionViewModel>()
            });

            // LoadCategoriesAsync reports errors instead of throwing, so the sections still reload
            // when categories fail to load.
            await LoadCategoriesAsync().ConfigureAwait(false);

            // Skipped if no item is selected, e.g. when category loading failed or returned
            // nothing.
            if (Filter.SelectedItem != null)
                _meldabexPodcastsSection.CategoryId = Filter.SelectedItem.Id;

            await ReloadContent().ConfigureAwait(false);
            
            Loading = false;
        }

        /// <summary>
        /// The tab has no paging; each section loads its own content through its reload command.
        /// </summary>
        protected override Task LoadMoreContent() => Task.CompletedTask;

        protected override Task ReloadContent()
        {
            // Every section's reload starts at once, and the combined task finishes when the
            // slowest one does. A fault in any one of them makes the combined task faulted.
            return Task.WhenAll(Items.Select(viewModel => viewModel.ReloadCommand.ExecuteAsync()));
        }

        private async Task LoadCategoriesAsync()
        {
            try
            {
                var result = await _podcastsManager.LoadPodcastCategoriesAsync(OnUnbindCTS.Token);

                // A null or empty result leaves the filter untouched.
                if (result.IsNullOrEmpty() == false)
                {
                    // Copies category ids and titles into filter items and builds the array before
                    // handing it to the filter.
                    Filter.Initialize(result.Select(item => new FilterCategoryItemViewModel
                    {
                        Id = item.CategoryId,
                        Title = item.Title
                    }).ToArray(), true);
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                this.OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                this.OnException(ex);
            }
        }

        private async Task OnCategorySelectionChangedAsync(FilterCategoryItemViewModel category)
        {
            // Only the podcasts section gets the new category and reloads; the other sections keep
            // their content.
            _meldabexPodcastsSection.CategoryId = category.Id;

            await _meldabexPodcastsSection.ReloadCommand.ExecuteAsync();
            // сделать свежую шапку
            Items.Remove(_meldabexPodcastsSection);
            // Removing and then adding moves the section to the end of Items and raises separate
            // remove and add notifications for it.
            Items.Add(_meldabexPodcastsSection);
        }
    }
}
