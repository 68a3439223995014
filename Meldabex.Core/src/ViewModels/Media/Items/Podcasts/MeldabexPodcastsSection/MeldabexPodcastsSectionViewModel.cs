/*
 * Loads the podcasts of one category into a list section. A reload runs the load on a thread-pool
 * thread. It asks the manager for the podcasts of CategoryId and swaps the items for new row view
 * models. Connection failures and other errors go to separate handlers instead of propagating.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.ViewModels;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.MeldabexPodcastsSection
{
    public class MeldabexPodcastsSectionViewModel : RefreshViewModel
    {
        #region Fields

        private readonly IPodcastsManager podcastsManager;

        #endregion

        #region Constructor

        public MeldabexPodcastsSectionViewModel(IPodcastsManager podcastsManager)
        {
            this.podcastsManager = podcastsManager;

            Items = new MvxObservableCollection<PodcastItemViewModel>();
        }

        #endregion

        #region Properties

        public MvxObservableCollection<PodcastItemViewModel> Items { get; }

        /// <summary>
        /// Read at every reload and passed as-is to the manager, so set it before the first
        /// refresh.
        /// </summary>
        public string CategoryId { get; set; }

        #endregion

        #region Any Methods 

        private async Task LoadCategoriesAsync()
        {
            try
            {
                // OnUnbindCTS cancels the request when the view unbinds. A cancellation surfaces
                // as an exception and reaches OnException.
                var podcasts = await podcastsManager.LoadPodcastsAsync(CategoryId, OnUnbindCTS.Token);
                // A null or empty result returns early, so the items from the previous load stay
                // on screen.
                if (podcasts.IsNullOrEmpty()) return;

                var itemsVm = podcasts.Select(podcast => new PodcastItemViewModel(podcast))
                                      .ToArray();

                // The array is built first, so the collection changes in a single switch instead
                // of once per podcast.
                Items.SwitchTo(itemsVm);

            }
            catch (ConnectionException exception)
            {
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
            // Task.Run moves the work, including building the row view models, off the caller's
            // thread.
            return Task.Run(LoadCategoriesAsync);
        }
        #endregion
    }
}
