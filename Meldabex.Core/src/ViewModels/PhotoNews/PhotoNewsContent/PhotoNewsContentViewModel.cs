/*
 * Shows one photo news item with its photos, tags, description and author, with comments handled
 * by the base class for CommentContentType.PhotoNews. There are two entry paths, chosen in
 * InitFromBundle. A bundle with a model fills the header fields at once, and Start then runs
 * LoadContent for the photos, tags and description. A bundle with only a NewsID sets
 * _fromDeeplink, and Start runs LoadFullContent, which fetches everything including the header
 * fields and ContentId. Tapping a photo opens a modal viewer over all photos; tapping a tag opens
 * its URL or deeplink.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Comment;
using Meldabex.Core.ViewModels.PhotoNews.Items;
using Meldabex.Core.ViewModels.PhotoViewer;
using Meldabex.Core.ViewModels.PhotoViewer.Items;

namespace Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent
{
    [Deeplink("photoNews")]
    public class PhotoNewsContentViewModel : BaseCommentsViewModel
    {
        private string _newsID;
        /// <summary>
        /// True only when the page was opened with a NewsID and no model; Start reads it to pick
        /// the full load.
        /// </summary>
        private bool _fromDeeplink;

        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
                                                      (_selectionChangedCommand = new MvxCommand<PhotoItemVM>(OnSelectionChangedExecute));

        public IMvxCommand SelectionTagChangedCommand => _selectionTagChangedCommand ??
                                                         (_selectionTagChangedCommand = new MvxCommand<TagItemVM>(OnTagSelectionExecute));

        private IMvxCommand _selectionChangedCommand;
        private IMvxCommand _selectionTagChangedCommand;

        private MvxObservableCollection<PhotoItemVM> _items;

        private string _description;

        private string _author;

        private MvxObservableCollection<TagItemVM> _tags;

        protected override CommentContentType VMType => CommentContentType.PhotoNews;

        /// <summary>
        /// These four are plain auto-properties without change notification, so LoadFullContent
        /// raises PropertyChanged for each by hand after setting it.
        /// </summary>
        public string PublicationDate { get; private set; }
        public string CategoryName { get; private set; }
        public string Title { get; private set; }

        public MvxObservableCollection<PhotoItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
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

        public string WebUrl { get; private set; }

        /// <summary>
        /// Resolved on first use and cached in _apiService.
        /// </summary>
        protected IMediaService ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IMediaService>());

        private IMediaService _apiService;

        public PhotoNewsContentViewModel() : base(Mvx.IoCProvider.Resolve<ICommentsService>())
        {
            TrackInAnalytics = true;
            AnalyticsName = "Раздел \"Медиа\" \\ Меню - Экран фотографии";
        }

        private void InitFromBundle(PhotoNewsContentBundle parameters)
        {
            // A bundle with no navigation type falls back to Push.
            VmNavigationType = parameters.NavigationType == Models.NavigationType.None
                ? Models.NavigationType.Push
                : parameters.NavigationType;

            var model = parameters.CurrentModel;
            if (model != null)
            {
                _newsID = model.ID;
                ContentId = model.CommentsId;
                // The month abbreviation comes out lowercased; the year is always included on this
                // path, unlike in LoadFullContent.
                PublicationDate = model.PublicationDate.ToString("HH:mm, dd MMM yyyy").ToLowerInvariant();
                CategoryName = model.CategoryName;
                Title = model.Title;
                WebUrl = model.WebUrl;
                // Author is shown as the localized label, a colon and the name.
                Author = Resources.PhotoNews.PhotoNewsResources.Author + ": " + model.Author;
            }
            else if (!parameters.NewsID.IsNullOrEmtpy())
            {
                _newsID = parameters.NewsID;
                _fromDeeplink = true;
            }

            // On the NewsID path Title is still unset, so analytics use the news ID; with neither
            // a model nor a NewsID both are null.
            AnalyticsClass = string.IsNullOrEmpty(Title) ? _newsID : Title;
        }

        private async Task LoadContent()
        {
            Loading = true;
            try
            {
                var content = await ApiService.LoadPhotoNewsContent(_newsID, OnUnbindCTS.Token);
                if (content != null)
                {
                    // Tags are replaced only when the response has some, so an empty list keeps
                    // any tags already shown.
                    if (!content.Tags.IsNullOrEmpty())
                    {
                        Tags = new MvxObservableCollection<TagItemVM>(content.Tags.Select(SetupTag));
                    }
                    Author = Resources.PhotoNews.PhotoNewsResources.Author + ": " + content.Author;
                    Description = content.Description;
                    // Photos are always replaced on this path, unlike in LoadFullContent, which
                    // keeps the old items when none arrive.
                    Items = new MvxObservableCollection<PhotoItemVM>(content.Photos.Select(SetupItem));
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        private PhotoItemVM SetupItem(Image model)
        {
            return new PhotoItemVM(model);
        }

        private TagItemVM SetupTag(Tag model)
        {
            return new TagItemVM(model);
        }

        private async Task LoadFullContent()
        {
            Loading = true;
            try
            {
                var model = await ApiService.LoadPhotoNewsFullContent(_newsID, OnUnbindCTS.Token);
                // All updates run on the main thread; a null response leaves every field as it
                // was.
                InvokeOnMainThread(() =>
                {
                    if (model == null)
                    {
                        return;
                    }
                    // The year is dropped only for items published in the current UTC year; older
                    // items show it, as InitFromBundle always does.
                    PublicationDate = model.PublicationDate.Year == DateTimeOffset.UtcNow.Year
                        ? model.PublicationDate.ToString("HH:mm, dd MMM").ToLowerInvariant()
                        : model.PublicationDate.ToString("HH:mm, dd MMM yyyy").ToLowerInvariant();
                    RaisePropertyChanged(() => PublicationDate);
                    WebUrl = model.WebUrl;
                    RaisePropertyChanged(() => WebUrl);
                    CategoryName = model.CategoryName;
                    RaisePropertyChanged(() => CategoryName);
                    Title = model.Title;
                    RaisePropertyChanged(() => Title);
                    if (!model.Tags.IsNullOrEmpty())
                    {
                        Tags = new MvxObservableCollection<TagItemVM>(model.Tags.Select(SetupTag));
                    }
                    Author = Resources.PhotoNews.PhotoNewsResources.Author + ": " + model.Author;
                    Description = model.Description;
                    if (!model.Photos.IsNullOrEmpty())
                    {
                        Items = new MvxObservableCollection<PhotoItemVM>(model.Photos.Select(SetupItem));
                    }
                    // ContentId is taken from CommentsId, as InitFromBundle does on the model
                    // path.
                    ContentId = model.CommentsId;
                });
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        private void OnSelectionChangedExecute(PhotoItemVM item)
        {
            // Sends the viewer all photo models, the tapped photo's index (-1 if it is not in
            // Items), the description and the web URL.
            ShowViewModel<PhotoViewerViewModel>(new PhotoViewerBundle(
                Models.NavigationType.PresentModal,
                Items.Select(x => x.Model),
                Items.IndexOf(item), Description, WebUrl));
        }

        private void OnTagSelectionExecute(TagItemVM item)
        {
            // Url is preferred; the deeplink is used only when Url is empty, and a tag with
            // neither does nothing.
            if (!item.Model.Url.IsNullOrEmtpy())
            {
                Browser.OpenAsync(item.Model.Url);
            }
            else if (!item.Model.Deeplink.IsNullOrEmtpy())
            {
                Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo(item.Model.Deeplink);
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            var bundle = parameters.ReadAs<PhotoNewsContentBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();
            // A page opened from the list already has header data and loads only the remaining
            // content; the deeplink path must load everything.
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
