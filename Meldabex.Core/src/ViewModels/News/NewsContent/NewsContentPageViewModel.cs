/*
 * Shows one text news article with its comments. InitFromBundle receives either a full list model
 * or just a news ID. A model fills the header fields at once and leaves only the body to fetch; a
 * bare ID marks the page for a full fetch. Start then runs LoadContent or LoadFullContent on a
 * background task. Both pass the unbind token to the news service and apply the results on the
 * main thread. Header fields are auto-properties without notification, so a full load raises their
 * change events itself.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources;
using Meldabex.Core.Resources.News;
using Meldabex.Core.ViewModels.Comment;

namespace Meldabex.Core.ViewModels.News.NewsContent
{
    [Deeplink("news")]
    public class NewsContentPageViewModel : BaseCommentsViewModel, IMvxPageViewModel
    {
        private string _newsID;
        /// <summary>
        /// Set by InitFromBundle when the bundle has a NewsID but no model. Start reads it to pick
        /// LoadFullContent, which also fills the header, over LoadContent, which fetches only the
        /// body and photo.
        /// </summary>
        private bool _fromDeeplink = false;
        private ICommand _shareCommand;
        private string _htmlContent;
        private string _photoUrl;
        private string _previewPhotoAuthor;
        private INewsService _apiService;

        public ICommand ShareCommand => _shareCommand ??
                                        (_shareCommand = new MvxCommand(OnShareExecute));

        /// <summary>
        /// Position of this page among the pager's Items, assigned by
        /// NewsContentsPagesViewModel.SetupItem.
        /// </summary>
        public int PageIndex { get; set; }
        
        public string PublicationDate { get; private set; }
        public string CategoryName { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public string WebUrl { get; private set; }
        public string Author { get; private set; }
        /// <summary>
        /// When Author is empty, the date stands alone. Otherwise the "Author: name" line follows
        /// the date after a newline.
        /// </summary>
        public string DateAndAuthor => PublicationDate +
            (Author.IsNullOrEmtpy() ? string.Empty : $"\n{Author}");
        public string HtmlContent
        {
            get => _htmlContent;
            set
            {
                // Raises a change on every assignment, even of the same value, unlike the
                // SetProperty-based properties below.
                _htmlContent = value;
                RaisePropertyChanged(() => HtmlContent);
            }
        }
        public string PreviewPhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }
        public string PreviewPhotoAuthor
        {
            get => _previewPhotoAuthor;
            set => SetProperty(ref _previewPhotoAuthor, value);
        }

        /// <summary>
        /// The service is resolved on first use and cached in _apiService.
        /// </summary>
        protected INewsService ApiService => _apiService ??
                                             (_apiService = Mvx.IoCProvider.Resolve<INewsService>());

        protected override CommentContentType VMType => CommentContentType.Text;

        /// <summary>
        /// The comments service goes to the base class. The CancellationTokenSource made here
        /// supplies the token that both load methods pass to the news service.
        /// </summary>
        public NewsContentPageViewModel() : base(Mvx.IoCProvider.Resolve<ICommentsService>())
        {
            AnalyticsName = "Раздел \"Новости\" \\ Детальный экран новости - Текстовая новость";
            TrackInAnalytics = true;
            OnUnbindCTS = new System.Threading.CancellationTokenSource();
        }

        private void InitFromBundle(NewsContentPageBundle parameters)
        {
            // Undefine falls back to Push. The pager passes InsideScreen, so its embedded pages
            // keep that type.
            VmNavigationType =
                parameters.NavigationType == NavigationType.Undefine ? NavigationType.Push : parameters.NavigationType;
            var model = parameters.CurrentModel;
            if (model != null)
            {
                _newsID = model.ID;
                ContentId = model.CommentsId;
                // ToLowerInvariant lower-cases the whole formatted string, including the month
                // abbreviation.
                PublicationDate = model.PublicationDate.ToString("HH:mm, dd MMM yyyy").ToLowerInvariant();
                if (!model.Author.IsNullOrEmtpy())
                {
                    Author = $"{NewsResources.Author}: {model.Author}";
                }
                CategoryName = model.CategoryName;
                Title = model.Title;
                Description = model.Description;
                WebUrl = model.WebUrl;
            }
            else if (!parameters.NewsID.IsNullOrEmtpy())
            {
                _newsID = parameters.NewsID;
                _fromDeeplink = true;
            }

            // Analytics falls back to the news ID when no title is known yet, as with a page
            // opened from an ID alone.
            AnalyticsClass = string.IsNullOrEmpty(Title) ? _newsID.ToString() : Title;
        }

        private void OnShareExecute()
        {
            Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
            {
                Text = Title,
                Uri = WebUrl
            });
        }

        private async Task LoadContent()
        {
            Loading = true;
            try
            {
                // Only the body and the content photo are fetched here, because the header fields
                // already came from the bundle model.
                var model = await ApiService.LoadNewsContent(_newsID, OnUnbindCTS.Token);
                InvokeOnMainThread(() =>
                {
                    // The null-conditional reads blank the photo, author and body if the service
                    // returns no model.
                    PreviewPhotoUrl = model?.ContentPreviewPhotoUrl;
                    PreviewPhotoAuthor = model?.ContentPreviewPhotoUrlAuthor;
                    HtmlContent = model?.Text;
                }, true);
            }
            catch (ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
            // Reached after either catch as well, so the loading indicator also turns off when a
            // request fails.
            Loading = false;
        }

        private async Task LoadFullContent()
        {
            Loading = true;
            try
            {
                var model = await ApiService.LoadNewsFullContent(_newsID, OnUnbindCTS.Token);
                InvokeOnMainThread(() =>
                {
                    // A null response leaves the header and body exactly as they were.
                    if (model == null)
                    {
                        return;
                    }
                    PublicationDate = model.PublicationDate.ToString("HH:mm, dd MMM yyyy");
                    if (!model.Author.IsNullOrEmtpy())
                    {
                        Author = $"{NewsResources.Author}: {model.Author}";
                    }
                    // DateAndAuthor is computed from PublicationDate and Author, and neither of
                    // them notifies, so the view is told to re-read it here.
                    RaisePropertyChanged(() => DateAndAuthor);
                    CategoryName = model.CategoryName;
                    RaisePropertyChanged(() => CategoryName);
                    Title = model.Title;
                    Description = model.Description;
                    RaisePropertyChanged(() => Title);
                    WebUrl = model.WebUrl;
                    PreviewPhotoUrl = model?.ContentPreviewPhotoUrl;
                    PreviewPhotoAuthor = model?.ContentPreviewPhotoUrlAuthor;
                    HtmlContent = model?.Text;
                    // The comments id is taken from the full model, because a page opened from an
                    // ID alone had no model to supply it in InitFromBundle.
                    ContentId = model.CommentsId;
                }, true);
            }
            catch (ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
            Loading = false;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // The generic bundle is read into the typed bundle, which the private overload then
            // applies.
            var bundle = parameters.ReadAs<NewsContentPageBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            // The chosen load runs on a thread-pool task and is not awaited, so Start returns
            // before any data arrives.
            base.Start();
            if (!_fromDeeplink)
                Task.Run(LoadContent);
            else
                Task.Run(LoadFullContent);
        }
    }
}
