/*
 * Builds one entry of the podcasts button section: a fixed title and a type that decides what a
 * click does.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection
{
    public class MediaPodcastsButtomItemViewModel : BaseItemViewModel
    {
        #region Constructor

        public MediaPodcastsButtomItemViewModel(string title, SelectedEpisodType typeItem)
        {
            Title = title;
            ItemType = typeItem;

            ClickCommand = new MvxAsyncCommand(ClickAsync);
        }

        #endregion

        #region Properties 

        public string Title { get; }

        public SelectedEpisodType ItemType { get; }

        #endregion

        #region Commands 

        public ICommand ClickCommand { get; }
        #endregion

        #region Async Method 

        /// <summary>
        /// Only Selected navigates, to the favourite episodes screen. Any other type finishes at
        /// once without doing anything.
        /// </summary>
        private Task ClickAsync()
        {
            switch (ItemType)
            {
                case SelectedEpisodType.Selected:
                    return NavigationService.Navigate<MediaSelectedEpisodesViewModel>();
                default:
                    return Task.CompletedTask; 
            }
        }
        #endregion
    }
}
