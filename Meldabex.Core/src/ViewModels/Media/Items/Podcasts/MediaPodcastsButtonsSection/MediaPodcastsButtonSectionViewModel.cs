/*
 * Supplies the buttons section of the podcasts tab. A reload replaces the list with one
 * favourite-episodes button, and a load-more does nothing because the list is fixed.
 */
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection
{
    public class MediaPodcastsButtonSectionViewModel : RefreshViewModel
    {
        #region Constructor
        
        public MediaPodcastsButtonSectionViewModel()
        {
            Items = new MvxObservableCollection<MediaPodcastsButtomItemViewModel>();
        }

        #endregion

        #region Properties 

        public MvxObservableCollection<MediaPodcastsButtomItemViewModel> Items { get; }

        #endregion

        #region RefreshViewModel async methods 

        protected override Task LoadMoreContent() => Task.CompletedTask;

        protected override Task ReloadContent()
        {
            // SwitchTo replaces the whole contents, so repeated reloads still leave a single
            // button.
            Items.SwitchTo(new[]
            {
                  new MediaPodcastsButtomItemViewModel(
                      "избранные эпизоды".ToUpper() 
                      , SelectedEpisodType.Selected)
            });


            return Task.CompletedTask;
        }
        #endregion
    }
}
