/*
 * Shows a preview of the newest episodes and a command that opens the full list. A reload asks the
 * manager for new episodes on a thread-pool thread and keeps only the first three. Each row it
 * builds subscribes to the shared podcasts manager, so it follows favourite changes made on other
 * screens. Load-more does nothing because the preview is fixed at three.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.NewEpisodesSection
{
    public class NewEpisodesSectionViewModel : RefreshViewModel
    {
        #region Fields

        private readonly IPodcastsManager podcastsManager;

        #endregion

        #region Constructor

        public NewEpisodesSectionViewModel(IPodcastsManager podcastsManager)
        {
            this.podcastsManager = podcastsManager;

            Items = new MvxObservableCollection<EpisodeItemViewModel>();

            OpenMoreNewEpisodesCommand = new MvxAsyncCommand(OpenMoreNewEpisodesAsync);
        }

        #endregion

        #region Properties 

        public MvxObservableCollection<EpisodeItemViewModel> Items { get; }

        public IMvxCommand OpenMoreNewEpisodesCommand { get; }

        #endregion 

        #region Async Methods 

        private async Task LoadEpisodesAsync()
        {
            try
            {
                var episodes = await podcastsManager.LoadNewEpisodesAsync(OnUnbindCTS.Token);
                // Null or empty results leave the current preview untouched.
                if (episodes.IsNullOrEmpty()) return;
                
                // Three is the preview size, and only these three get view models. With two
                // episodes Take returns both; with ten, the first three in the manager's order.
                var itemsVm = episodes.Take(3)
                                      .Select(episode => new EpisodeItemViewModel(episode))
                                      .ToArray();

                // Replaces the whole preview in one call rather than appending, so a repeated
                // refresh does not add duplicates.
                Items.ReplaceWith(itemsVm);


            }
            catch (ConnectionException exception)
            {
                // Connection errors are routed separately from other failures.
                OnConnectionException(exception);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }
        }


        #endregion

        #region RefreshViewModel async methods 

        protected override Task LoadMoreContent() => Task.CompletedTask;

        protected override Task ReloadContent()
        {
            // The load, including the row constructors that subscribe to the manager, runs on a
            // thread-pool thread.
            return Task.Run(LoadEpisodesAsync);
        }
        #endregion

        #region Commands Methods 

        /// <summary>
        /// Opens the full list screen, which loads the episodes again itself; the preview's items
        /// are not passed to it.
        /// </summary>
        private Task OpenMoreNewEpisodesAsync()
        {
            return NavigationService.Navigate<NewEpisodesViewModel>();
        }

        #endregion
    }
}
