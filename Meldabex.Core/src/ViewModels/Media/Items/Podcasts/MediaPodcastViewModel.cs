/*
 * Shows one podcast and its episode list. Prepare stores the podcast id; Initialize loads the
 * podcast through the manager, records the screen for analytics under the podcast's title, and
 * fills Podcast and Episodes from the result. Failures go to the base class's connection and
 * general error handlers instead of propagating.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Meldabex.API.Models.Podcasts;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.Parameters;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts
{
    public class MediaPodcastViewModel : BasePageViewModel<MediaPodcastViewModelParameter>
    {
        #region BackingFields

        private readonly IPodcastsManager podcastsManager;
        private int podcastId;
        private PodcastItemViewModel podcast;

        #endregion

        #region Ctor

        public MediaPodcastViewModel(IPodcastsManager podcastsManager)
        {
            this.podcastsManager = podcastsManager;

            VmNavigationType = NavigationType.Push;

            Episodes = new MvxObservableCollection<EpisodeItemViewModel>();
        }

        #endregion

        #region Properties

        public PodcastItemViewModel Podcast
        {
            get => podcast;
            set => SetProperty(ref podcast, value);
        }

        public MvxObservableCollection<EpisodeItemViewModel> Episodes { get; }
        
        #endregion

        #region IVmLifeCycle implementation

        public override void Prepare(MediaPodcastViewModelParameter parameter)
        {
            this.podcastId = parameter.PodcastId;
        }

        /// <summary>
        /// Returns the load task directly, so the caller awaits the whole load, including the
        /// Loading toggle.
        /// </summary>
        public override Task Initialize()
        {
            return LoadDataAsync(podcastId);
        }

        #endregion

        #region Specific controller methods

        private async Task LoadDataAsync(int id)
        {
            // Loading is cleared after the try/catch, so it returns to false after a successful
            // load and after a caught failure.
            Loading = true;
            try
            {
                var podcast = await podcastsManager.LoadPodcastAsync(id, OnUnbindCTS.Token);

                // Analytics is set before the view models are built, so if the load throws, no
                // screen event is sent.
                SetAnalytics(podcast);

                Podcast = new PodcastItemViewModel(podcast);
                // Each episode becomes an item view model with the false flag, while the
                // single-episode and selected-episodes screens pass true. SwitchTo replaces the
                // previous content in one step.
                Episodes.SwitchTo(podcast.Episodes.Select(episode => new EpisodeItemViewModel(episode, false)));
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                this.OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                this.OnException(ex);
            }

            Loading = false;
        }

        private void SetAnalytics(Podcast podcast)
        {
            AnalyticsName = "Раздел \"Медиа\" \\ Медиа - Экран Подкасты";
            AnalyticsClass = podcast.Title;

            // The null-conditional call skips reporting when no analytics service is set.
            FirebaseAnalytics?.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
        }

        #endregion
    }
}
