/*
 * View model for a media block that previews photos and videos supplied by an
 * IMediaContentDataProvider. Start launches LoadContent on a background task. LoadContent awaits
 * the provider's photo and video tasks, keeps up to five of each as preview items, and stores the
 * full lists for the "show all" commands and for tap navigation. It also sets the has/no-media
 * flags and the count captions. If loading fails while nothing is shown yet, RepeatCommandVisible
 * is set, and RepeatCommand runs the same load again. MediaContentItemPhoto and
 * MediaContentItemVideo wrap single models for binding in the preview lists.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.PhotoViewer;
using Meldabex.Core.ViewModels.VideoNews;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;

namespace Meldabex.Core.ViewModels._base.Frames.MediaContent
{
    public class MediaContentFrame : MvvmCross.ViewModels.MvxViewModel
    {
        /// <summary>
        /// Maximum number of items shown in each preview list and passed to the photo viewer from a
        /// preview tap.
        /// </summary>
        private const int _previewItemsCount = 5;

        private IMediaContentDataProvider _dataProvider;

        /// <summary>
        /// Full results of the last load, kept apart from the capped preview lists. The show-all
        /// commands and the selection index use these.
        /// </summary>
        private List<MediaPhoto> _photosList;
        private List<MediaVideo> _videosList;

        private IMvxCommand _showAllPhotosCommand;
        private IMvxCommand _showAllVideoCommand;
        private IMvxCommand _photoSelectionChangedCommand;
        private IMvxCommand _videoSelectionChangedCommand;
        private IMvxCommand _repeatCommand;

        private bool _loading;
        private bool _hasPhoto;
        private bool _hasVideos;
        private bool _noMedia;

        private List<MediaContentItemPhoto> _photos;
        private List<MediaContentItemVideo> _videos;
        private string _videosCount;
        private string _photosCount;
        private bool _repeatCommandVisible;

        public IMvxCommand ShowAllPhotosCommand
            => _showAllPhotosCommand ?? (_showAllPhotosCommand = new MvxCommand(() =>
            {
                // Opens every loaded photo, not only the previews, in a modal viewer that starts
                // at the beginning.
                NavigationService.Navigate<PhotoViewerViewModel>(new PhotoViewerBundle(NavigationType.PresentModal, _photosList.Select(t => new Image { ImageUrl = t.ImageUrl })));
            }));

        public IMvxCommand ShowAllVideoCommand
            => _showAllVideoCommand ?? (_showAllVideoCommand = new MvxCommand(() =>
            {
                NavigationService.Navigate<VideoNewsViewModel>(new VideoNewsBundle(NavigationType.Push, _videosList));
            }));

        /// <summary>
        /// Typed command: the view passes the tapped preview item as the parameter.
        /// </summary>
        public IMvxCommand PhotoSelectionChangedCommand
            => _photoSelectionChangedCommand ?? (_photoSelectionChangedCommand = new MvxCommand<MediaContentItemPhoto>(OnPhotoSelectionChangedCommand));

        public IMvxCommand VideoSelectionChangedCommand
            => _videoSelectionChangedCommand ?? (_videoSelectionChangedCommand = new MvxCommand<MediaContentItemVideo>(OnVideoSelectionChangedCommand));

        public IMvxCommand RepeatCommand
            => _repeatCommand ?? (_repeatCommand = new MvxCommand(() =>
            {
                // Runs the load on the thread pool, the same way Start does.
                Task.Run(LoadContent);
            }));

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        public bool HasPhoto
        {
            get => _hasPhoto;
            set => SetProperty(ref _hasPhoto, value);
        }

        public bool HasVideos
        {
            get => _hasVideos;
            set => SetProperty(ref _hasVideos, value);
        }

        public bool NoMedia
        {
            get => _noMedia;
            set => SetProperty(ref _noMedia, value);
        }

        public List<MediaContentItemPhoto> Photos
        {
            get => _photos;
            set => SetProperty(ref _photos, value);
        }

        public List<MediaContentItemVideo> Videos
        {
            get => _videos;
            set => SetProperty(ref _videos, value);
        }

        public string VideosCount
        {
            get => _videosCount;
            set => SetProperty(ref _videosCount, value);
        }

        public string PhotosCount
        {
            get => _photosCount;
            set => SetProperty(ref _photosCount, value);
        }

        public bool RepeatCommandVisible
        {
            get => _repeatCommandVisible;
            set => SetProperty(ref _repeatCommandVisible, value);
        }

        private MvvmCross.Navigation.IMvxNavigationService navigationService;

        public MvvmCross.Navigation.IMvxNavigationService NavigationService => navigationService ?? (navigationService = MvvmCross.Mvx.Resolve<MvvmCross.Navigation.IMvxNavigationService>());

        public MediaContentFrame(IMediaContentDataProvider dataProvider)
        {
            _dataProvider = dataProvider;

            // Begin with empty lists so bindings have collections before any load finishes.
            Videos = new List<MediaContentItemVideo>();
            Photos = new List<MediaContentItemPhoto>();
        }

        private async Task LoadContent()
        {
            try
            {
                Loading = true;
                RepeatCommandVisible = false;
                NoMedia = false;

                var videos = _dataProvider.GetVideos();
                var photos = _dataProvider.GetPhotos();

                // Either provider task may be null. When both exist they are awaited together, so
                // they run at the same time; otherwise only the non-null one is awaited.
                if (videos != null && photos != null)
                    await Task.WhenAll(videos, photos);
                else
                {
                    if (videos != null)
                        await videos;
                    else
                        await photos;
                }

                // The previews are replaced only by a non-empty result. An empty or null result
                // keeps the existing lists, which are empty after construction.
                if (videos?.Result?.Any() == true)
                    Videos = new List<MediaContentItemVideo>(videos.Result.Take(_previewItemsCount).Select(t => new MediaContentItemVideo(t)));

                if (photos?.Result?.Any() == true)
                    Photos = new List<MediaContentItemPhoto>(photos.Result.Take(_previewItemsCount).Select(t => new MediaContentItemPhoto(t)));

                // Stored even when null, so the flags below treat a missing result the same as an
                // empty one.
                _videosList = videos?.Result;
                _photosList = photos?.Result;

                HasPhoto = _photosList?.Any() == true;
                HasVideos = _videosList?.Any() == true;

                // The empty state appears only when neither kind of media is present.
                NoMedia = !HasPhoto && !HasVideos;

                // The caption is the count followed by the word form that StringPostfixCase picks
                // from the one/two/five resource variants. For example, 12 photos gives "12 " plus
                // the chosen form. With no photos the caption is the "no photos" text.
                PhotosCount = HasPhoto ? $"{_photosList.Count} {_photosList.Count.StringPostfixCase(GlobalResources.MediaContentOnePhoto, GlobalResources.MediaContentTwoPhoto, GlobalResources.MediaContentFivePhoto)}" : GlobalResources.MediaContentNoPhotos;

                VideosCount = HasVideos ? $"{_videosList.Count} {_videosList.Count.StringPostfixCase(GlobalResources.MediaContentOneVideo, GlobalResources.MediaContentTwoVideo, GlobalResources.MediaContentFiveVideo)}" : GlobalResources.MediaContentNoVideos;
            }
            catch (Exception ex)
            {
                // The retry button appears only if nothing has been shown yet. A failure after a
                // load that already set the flags keeps the earlier content and leaves the button
                // hidden.
                RepeatCommandVisible = !HasPhoto && !HasVideos;

                MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex.BuildAllMessagesAndStackTrace());
            }
            finally
            {
                // Runs after both success and failure, so the loading indicator is always cleared.
                Loading = false;
            }
        }

        private void OnPhotoSelectionChangedCommand(MediaContentItemPhoto obj)
        {
            // The viewer gets only the first five photos. Because the previews are those same
            // five, the tapped item's index in the full list also fits that subset; tapping the
            // third preview opens the viewer at index 2.
            NavigationService.Navigate<PhotoViewerViewModel>(new PhotoViewerBundle(NavigationType.PresentModal, _photosList.Take(_previewItemsCount).Select(t => new Image { ImageUrl = t.ImageUrl }), _photosList.IndexOf(obj.Model)));
        }

        private void OnVideoSelectionChangedCommand(MediaContentItemVideo obj)
        {
            NavigationService.Navigate<VideoNewsContentViewModel>(new VideoNewsContentBundle(obj.Model, NavigationType.Push));
        }

        public override void Start()
        {
            base.Start();

            // Not awaited: Start returns at once while loading continues in the background.
            Task.Run(LoadContent);
        }
    }

    public class MediaContentItemPhoto : MvvmCross.ViewModels.MvxViewModel
    {
        public MediaPhoto Model { get; private set; }

        public string Preview => Model.PreviewPhotoUrl;

        public MediaContentItemPhoto(MediaPhoto model)
        {
            Model = model;
        }
    }

    public class MediaContentItemVideo : MvvmCross.ViewModels.MvxViewModel
    {
        public MediaVideo Model { get; private set; }

        /// <summary>
        /// Day, full month name and year in the app's culture, lowercased so month names appear in
        /// lower case.
        /// </summary>
        public string Date => Model.PublicationDate.ToString("dd MMMM yyyy", AppSettings.SettingsCulture.DateTimeFormat).ToLowerInvariant();
        public string Preview => Model.PreviewPhotoUrl;
        public string Title => Model.Title;

        public MediaContentItemVideo(MediaVideo model)
        {
            Model = model;
        }
    }
}
