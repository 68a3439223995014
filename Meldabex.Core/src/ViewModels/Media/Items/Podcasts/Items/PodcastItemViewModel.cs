/*
 * Wraps one podcast model for a list row. Its text properties read straight through to the model,
 * the episode-count label is built once in the constructor, and a click opens that podcast's page.
 */
using MvvmCross.Commands;
using Meldabex.API.Models.Podcasts;
using Meldabex.Core.ViewModels.Parameters;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.Items
{
    /// <summary>
    /// Podcast row; a click opens that podcast's page by id.
    /// </summary>
    public class PodcastItemViewModel : BasePageViewModel 
    {
        #region Field 
        
        /// <summary>
        /// Read-only, so every property here reflects whatever the model holds when it is read.
        /// </summary>
        private readonly Podcast podcast;

        #endregion 

        #region Constructor 
       
        public PodcastItemViewModel(Podcast podcast)
        {
            this.podcast = podcast;

            ItemClickCommand = new MvxCommand(ItemClick);

            // The label is built only here, so later changes to podcast.Episodes leave it stale.
            // Episodes must be non-null or construction throws.
            SetEpisodesCountText();
        }

        #endregion

        #region Command

        public IMvxCommand ItemClickCommand { get; }
        #endregion

        #region Property 
        public string CategoryId => podcast.CategoryId;

        public string Title => podcast.Title;

        public string IconBase64 => podcast.IconBase64;

        public string Description => podcast.Description;

        public string EpisodesCount { get;private set; }

        #endregion

        #region events methods 
        
        private void ItemClick()
        {
            // The navigation task is not awaited, so ItemClick returns before the page opens.
            NavigationService.Navigate<MediaPodcastViewModel, MediaPodcastViewModelParameter>(
                              new MediaPodcastViewModelParameter(podcast.Id));
        }

        #endregion

        #region Any Methods 
        
        /// <summary>
        /// Russian ending for "episode": 0 and more than 1 add "ов" (e.g. "5 эпизодов"), 1 gives "1
        /// эпизод"; numbers such as 2 or 21 still get "ов".
        /// </summary>
        private void SetEpisodesCountText()
        {
            EpisodesCount = $"{podcast.Episodes.Count} эпизод";
            if (podcast.Episodes.Count > 1 || podcast.Episodes.Count == 0)
                EpisodesCount += "ов";
        }
        #endregion
    }
}
