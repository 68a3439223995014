/*
 * Drives a video-news frame that keeps one focused video out of a list and opens the news content
 * for it. Assigning Items moves the focus to the first entry, and index changes from the view move
 * it to the entry at that position. Each focus change also refreshes FocusedVideoTitle. Selecting
 * an item, or running the match-review command on the current focus, navigates to
 * VideoNewsContentViewModel with that item's model id.
 */
using System.Collections.Generic;
using System.Linq;
using Meldabex.Core.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.ViewModels.Main.Items;
using Meldabex.Core.ViewModels.Web;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.VideoNews;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;

namespace Meldabex.Core.ViewModels.Main.Frames.MeldabexTv
{
    public class MeldabexTvFrameVM : MvxViewModel
    {
        // Properties
        protected IMvxNavigationService NavigationService { get; }

        // Commands
        private IMvxCommand<int> focusedVideoIndexChangedCmd;
        public IMvxCommand<int> FocusedVideoIndexChangedCmd =>
            focusedVideoIndexChangedCmd
            ?? (focusedVideoIndexChangedCmd = new MvxCommand<int>(OnFocusedVideoIndexChangedCmd));

        private IMvxCommand<MeldabexTvItemVm> selectionChangedCmd;
        public IMvxCommand<MeldabexTvItemVm> SelectionChangedCmd =>
            selectionChangedCmd
            ?? (selectionChangedCmd = new MvxCommand<MeldabexTvItemVm>(OnSelectionChanged));

        private IMvxCommand reviewMatchCmd;
        public IMvxCommand ReviewMatchCmd =>
            reviewMatchCmd
            ?? (reviewMatchCmd = new MvxCommand(OnReviewMatch));

        // ViewModel Data
        public string MeldabexTvText => MainResources.MeldabexTvTitle;
        public string MatchReviewText => MainResources.MatchReviewText;

        private List<MeldabexTvItemVm> items;

        /// <summary>
        /// Whenever the list is replaced, the focus is reset to its first entry. It becomes null
        /// when the list is null or empty.
        /// </summary>
        public List<MeldabexTvItemVm> Items
        {
            get => items;
            set
            {
                SetProperty(ref items, value);
                FocusedVideo = Items?.FirstOrDefault();
            }
        }

        private MeldabexTvItemVm focusedVideo;

        /// <summary>
        /// The title is computed from this property, so its change is raised here on every
        /// assignment, even when SetProperty finds the same value.
        /// </summary>
        public MeldabexTvItemVm FocusedVideo
        {
            get => focusedVideo;
            set
            {
                SetProperty(ref focusedVideo, value);
                RaisePropertyChanged(nameof(FocusedVideoTitle));
            }
        }
        public string FocusedVideoTitle => FocusedVideo?.Title;

        // Constructors
        public MeldabexTvFrameVM(IMvxNavigationService navigationService)
        {
            this.NavigationService = navigationService;
        }

        // Methods
        private void OnFocusedVideoIndexChangedCmd(int obj)
        {
            var newSelection = Items?.ElementAtOrDefault(obj);
            if (FocusedVideo != newSelection)
            {
                FocusedVideo = newSelection;
            }
        }

        private void OnSelectionChanged(MeldabexTvItemVm item)
        {
            // item must not be null; OnReviewMatch does not pass a null focused video.
            NavigationService.Navigate<VideoNewsContentViewModel>(new VideoNewsContentBundle(item.Model.Id));
        }

        #region MatchReviewDataMethods
        /// <summary>
        /// Does nothing when nothing is focused, so OnSelectionChanged never receives null from
        /// here.
        /// </summary>
        private void OnReviewMatch()
        {
            if (FocusedVideo == null)
                return;
            OnSelectionChanged(FocusedVideo);
        }
        #endregion
    }
}
