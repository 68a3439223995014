/*
 * A video carousel section for the match screen. It tracks which item is focused, and it opens the
 * video content screen for a selected or focused item through the navigation service, passing the
 * video id with push navigation.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MvvmCross.Commands;

using Meldabex.API.Models;

using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using MvvmCross.Navigation;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.MeldabexTv
{
    public class MeldabexTvSectionViewModel : BaseItemViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private MvxObservableCollection<MeldabexTvItemViewModel> items;
        private MeldabexTvItemViewModel focusedVideo;

        public MeldabexTvSectionViewModel(IMvxNavigationService navigationService, MeldabexTvItemViewModel[] items)
        {
            _navigationService = navigationService;

            // This is assigned through the Items setter, so FocusedVideo starts at the first
            // video, or at null when the array is empty.
            Items = new MvxObservableCollection<MeldabexTvItemViewModel>(items);
            FocusedItemIndexChangedChanged = new MvxCommand<int>(FocusedVideoIndexChanged);
            SelectionChangedCommand = new MvxAsyncCommand<MeldabexTvItemViewModel>(SelectItemAsync);
            ShowReviewCommand = new MvxAsyncCommand(ShowReviewAsync);
        }

        public IMvxCommand<int> FocusedItemIndexChangedChanged { get; }
        public IMvxCommand<MeldabexTvItemViewModel> SelectionChangedCommand { get; }
        public IMvxCommand ShowReviewCommand { get; }

        public MvxObservableCollection<MeldabexTvItemViewModel> Items
        {
            get => items;
            set
            {
                SetProperty(ref items, value);
                FocusedVideo = Items?.FirstOrDefault();
            }
        }

        public MeldabexTvItemViewModel FocusedVideo
        {
            get => focusedVideo;
            set => SetProperty(ref focusedVideo, value);
        }

        private void FocusedVideoIndexChanged(int obj)
        {
            // An index outside the list gives null, which clears the focus. For example, index 5
            // with three items leaves FocusedVideo null, and ShowReviewCommand then does nothing.
            var focusedVideo = Items?.ElementAtOrDefault(obj);
            if (FocusedVideo != focusedVideo)
            {
                FocusedVideo = focusedVideo;
            }
        }

        /// <summary>
        /// Opens whichever video is focused; with an empty carousel FocusedVideo is null and
        /// nothing is opened.
        /// </summary>
        private Task ShowReviewAsync() => FocusedVideo == null ? Task.CompletedTask : SelectItemAsync(FocusedVideo);
        /// <summary>
        /// Takes the item straight from the selection command, without checking it against
        /// FocusedVideo or Items.
        /// </summary>
        private Task SelectItemAsync(MeldabexTvItemViewModel item) =>
            _navigationService.Navigate<VideoNewsContentViewModel>(new VideoNewsContentBundle(item.Id, NavigationType.Push));
    }
}
