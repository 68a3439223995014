/*
 * Shows one video news entry together with its comments, which are handled by the base class under
 * CommentContentType.VideoNews. The bundle decides how much is known up front. A MediaVideo fills
 * the screen directly and nothing is loaded. A VideoNews model fills the header, and LoadContent
 * then fetches tags, author, description and video URL. A bare NewsID from a deeplink leaves
 * everything empty until LoadFullContent fetches the whole entry. Start picks the load path from
 * flags that InitFromBundle sets, so the bundle must be read before Start runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using Meldabex.API.Models;
using Meldabex.API.Services;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.PhotoNews.Items;
using Xamarin.Essentials;
using Meldabex.Core.Resources.VideoNews;
using Meldabex.Core.ViewModels.Comment;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Attributes;
using Meldabex.Core.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Extentions;
using Acr.UserDialogs;

namespace Meldabex.Core.ViewModels.VideoNews.VideoNewsContent
{
    [Deeplink("videoNews")]
    public class VideoNewsContentViewModel : BaseCommentsViewModel
    {
        private string _newsID;
        /// <summary>
        /// True only when the bundle carried a NewsID without a model; Start then uses the full
        /// load.
        /// </summary>
        private bool _fromDeeplink;

        /// <summary>
        /// Cleared only when a MediaVideo is supplied, because that already holds everything shown.
        /// </summary>
        private bool _needToLoadContent = true;
        private IMvxCommand _selectionTagChangedCommand;
        private string _previewPhotoUrl;
        private string _videoUrl;
        private string _description;
        private string _author;
        private MvxObservableCollection<TagItemVM> _tags;

        public IMvxCommand SelectionTagChangedCommand => _selectionTagChangedCommand ?? (_selectionTagChangedCommand = new MvxCommand<TagItemVM>(OnTagSelectionExecute));

        public string PublicationDate { get; private set; }

        public string CategoryName { get; private set; }

        public string Title { get; private set; }

        public string PreviewPhotoUrl
        {
            get => _previewPhotoUrl;
            set => SetProperty(ref _previewPhotoUrl, value);
        }

        public string VideoUrl
        {
            get => _videoUrl;
            set => SetProperty(ref _videoUrl, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string Author
        {
            get => _author;
            set => SetProperty(ref _author, value);
        }

        public MvxObservableCollection<TagItemVM> Tags
        {
            get => _tags;
            set => SetProperty(ref _tags, value);
        }

        protected IMediaService ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IMediaService>());
        private IMediaService _apiService;

        protected override CommentContentType VMType => CommentContentType.VideoNews;

        public VideoNewsContentViewModel()
            : base(Mvx.IoCProvider.Resolve<ICommentsService>())
        {
            TrackInAnalytics = true;
            AnalyticsName = "Раздел \"Медиа\" \\ Меню - Экран видео Клуб ТВ";
        }

        private void InitFromBundle(VideoNewsContentBundle parameters)
        {
            // A bundle without an explicit navigation type falls back to Push.
            VmNavigationType = parameters.NavigationType == NavigationType.NotSet ? NavigationType.Push : parameters.NavigationType;

            if (parameters.MediaVideo is MediaVideo mediaVideo)
            {
                _needToLoadContent = false;
                // MediaVideo dates always include the year. "MMM" is a month abbreviation for the
                // current culture, and ToLowerInvariant lowercases it.
                PublicationDate = mediaVideo.PublicationDate.ToString("HH:mm, dd MMM yyyy").ToLowerInvariant();
                Title = mediaVideo.Title;
                VideoUrl = mediaVideo.VideoUrl;
                PreviewPhotoUrl = mediaVideo.PreviewPhotoUrl;
                AnalyticsName = Title;
                // Returning here skips the AnalyticsClass assignment at the end; in this path the
                // title becomes the AnalyticsName instead.
                return;
            }

            if (parameters.CurrentModel is Meldabex.API.Models.VideoNews currentModel)
            {
                _newsID = currentModel.ID;
                ContentId = currentModel.CommentsId;
                // The year is dropped when the publication year equals the current UTC year, so
                // older entries show "HH:mm, dd MMM yyyy" and current ones "HH:mm, dd MMM".
                PublicationDate = currentModel.PublicationDate.Year == DateTimeOffset.UtcNow.Year ? currentModel.PublicationDate.ToString("HH:mm, dd MMM").ToLowerInvariant() : currentModel.PublicationDate.ToString("HH:mm, dd MMM yyyy").ToLowerInvariant();
                CategoryName = currentModel.CategoryName;
                Title = currentModel.Title;
                PreviewPhotoUrl = currentModel.PreviewPhotoUrl;
                // Provisional value from the list model; LoadContent overwrites it with the author
                // from the fetched content.
                Author = VideoNewsResources.Author + ": " + currentModel.Author;
            }
            else if (!parameters.NewsID.IsNullOrEmtpy())
            {
                _newsID = parameters.NewsID;
                _fromDeeplink = true;
            }

            // In the deeplink path no title is known yet, so the news ID is used as the analytics
            // class.
            AnalyticsClass = string.IsNullOrEmpty(Title) ? _newsID : Title;
        }

        /// <summary>
        /// Fills only what the list model lacks. A null response changes nothing, and empty tags
        /// leave Tags as it was.
        /// </summary>
        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                var content = await ApiService.LoadVideoNewsContent(_newsID, OnUnbindCTS.Token);
                if (content != null)
                {
                    if (!content.Tags.IsNullOrEmpty())
                    {
                        Tags = new MvxObservableCollection<TagItemVM>(content.Tags.Select(SetupTag));
                    }

                    Author = VideoNewsResources.Author + ": " + content.Author;
                    Description = content.Description;
                    VideoUrl = content.VideoUrl;
                }
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        private TagItemVM SetupTag(Tag model) => new TagItemVM(model);

        private async Task LoadFullContent()
        {
            Loading = true;

            try
            {
                var model = await ApiService.LoadVideoNewsFullContent(_newsID, OnUnbindCTS.Token);
                // Bound properties are assigned on the main thread because the fetch finishes on a
                // background task.
                InvokeOnMainThread(() =>
                {
                    if (model == null)
                    {
                        return;
                    }
                    PublicationDate = model.PublicationDate.Year == DateTimeOffset.UtcNow.Year ? model.PublicationDate.ToString("HH:mm, dd MMM").ToLowerInvariant() : model.PublicationDate.ToString("HH:mm, dd MMM yyyy").ToLowerInvariant();
                    // PublicationDate, CategoryName and Title are plain auto-properties, so each
                    // needs an explicit RaisePropertyChanged for the view to refresh.
                    RaisePropertyChanged(() => PublicationDate);

                    CategoryName = model.CategoryName;
                    RaisePropertyChanged(() => CategoryName);

                    Title = model.Title;
                    RaisePropertyChanged(() => Title);

                    if (!model.Tags.IsNullOrEmpty())
                    {
                        Tags = new MvxObservableCollection<TagItemVM>(model.Tags.Select(SetupTag));
                    }

                    Author = VideoNewsResources.Author + ": " + model.Author;
                    Description = model.Description;
                    VideoUrl = model.VideoUrl;
                    PreviewPhotoUrl = model.PreviewPhotoUrl;

                    // In the deeplink path this is the first point where the comments ID becomes
                    // known.
                    ContentId = model.CommentsId;
                });
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        /// <summary>
        /// A tag URL takes precedence and opens in the browser; otherwise its deeplink is navigated
        /// in-app. A tag with neither does nothing.
        /// </summary>
        private void OnTagSelectionExecute(TagItemVM item)
        {
            if (!item.Model.Url.IsNullOrEmtpy())
            {
                Browser.OpenAsync(item.Model.Url);
            }
            else if (!item.Model.Deeplink.IsNullOrEmtpy())
            {
                Mvx.Resolve<IDeeplinkNavigationVmService>().NavigateTo(item.Model.Deeplink);
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            var bundle = parameters.ReadAs<VideoNewsContentBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();

            // No load runs for a MediaVideo. A known model gets the partial load, and a deeplink
            // ID gets the full one.
            if (_needToLoadContent)
            {
                if (!_fromDeeplink)
                {
                    Task.Run(LoadContent);
                }
                else
                {
                    Task.Run(LoadFullContent);
                }
            }
        }
    }
}
