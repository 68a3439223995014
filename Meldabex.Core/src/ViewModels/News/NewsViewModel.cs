/*
 * Drives the news listing: category tabs in Title and a paged list of news rows mixed with
 * banners. Start loads the categories, initialises Title with them and then loads the first page
 * of the selected category. Changing category clears the API cache, resets _offset and reloads.
 * LoadMoreContent appends further pages to the same collection. Selecting a row opens the pager
 * for text news or a gallery screen for photo and video. Interviews, albums and matches that have
 * a link open in the browser.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.API.Services.ApiCache;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources;
using Meldabex.Core.Resources.News;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;

namespace Meldabex.Core.ViewModels.News
{
    using News = Meldabex.API.Models.News;

    public class NewsViewModel : RefreshViewModel
    {
        /// <summary>
        /// Items requested per page. A shorter response means the category has no more news.
        /// </summary>
        private const int NEWS_COUNT = 10;

        /// <summary>
        /// Server offset of the next page. It is reset to 0 by ReloadContent and grows by each
        /// response's count.
        /// </summary>
        private int _offset;
        private ICommand _selectionChangedCommand;
        private MvxObservableCollection<IAdFoxViewModel> _items;
        private INewsService _apiService;

        public ICommand SelectionChangedCommand => _selectionChangedCommand ??
            (_selectionChangedCommand = new MvxCommand<IAdFoxViewModel>(OnSelectionChangedExecute));

        public TitleCategoriesFrame Title { get; private set; }

        public MvxObservableCollection<IAdFoxViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        protected INewsService ApiService => _apiService ??
            (_apiService = Mvx.IoCProvider.Resolve<INewsService>());

        public NewsViewModel()
        {
            TrackInAnalytics = true;
            AnalyticsName = "Раздел \"Новости\" \\ Листинг новостей";
            AnalyticsClass = "Листинг новостей";
            Title = new TitleCategoriesFrame(MeldabexResources.MenuNews)
            {
                OnSelectionChanged = OnCategorySelectionChangedExecute
            };
            Items = new MvxObservableCollection<IAdFoxViewModel>();
            EmptyText = NewsResources.NoData;
        }

        private void InitFromBundle(BaseBundle bundle)
        {
            // The listing defaults to ClearAndPush, whereas the detail screens default to Push.
            VmNavigationType = bundle.NavigationType == NavigationType.Undefine ? NavigationType.ClearAndPush : bundle.NavigationType;
        }

        private async Task LoadFullContent()
        {
            try
            {
                var categories = await ApiService.LoadNewsCategories(OnUnbindCTS.Token);
                // With no categories, Title is left uninitialised and no news is requested.
                if (!categories.IsNullOrEmpty())
                {
                    Title.Init(categories);
                    await LoadOnlyNewsContent();
                }
            }
            catch (ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (System.Exception e)
            {
                OnException(e);
            }
        }

        private async Task LoadOnlyNewsContent()
        {
            try
            {
                // Uses the category currently selected in Title. On the first load, and after
                // ReloadContent, _offset is 0.
                var news = await ApiService.LoadNewsInCategory(Title.SelectedItem.ID, _offset, NEWS_COUNT, OnUnbindCTS.Token);
                // A fixed 500 ms pause follows every response before the list is updated.
                await Task.Delay(500);
                if (!news.IsNullOrEmpty())
                {
                    CanLoadMore = news.Count >= NEWS_COUNT;
                    var result = news.Select(SetupItem).ToList();
                    // Banner entries for two positions are mixed into the new rows by the
                    // InsertBanners extension, which also receives the current Items.
                    result.InsertBanners(Items, AFBannerPosition.News, 2, Items.Count + result.Count);
                    result.InsertBanners(Items, AFBannerPosition.News2, 7, 5);
                    // Items is replaced rather than extended, which suits a first page or a
                    // category change; LoadMoreContent appends instead.
                    Items = new MvxObservableCollection<IAdFoxViewModel>(result);
                    _offset += news.Count;
                }
                else
                {
                    // An empty first page shows the empty state and clears Items.
                    IsEmpty = true;
                    CanLoadMore = false;
                    Items = new MvxObservableCollection<IAdFoxViewModel>();
                }
            }
            catch (ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (System.Exception e)
            {
                OnException(e);
            }
        }
        
        private async Task LoadContent()
        {
            // The loading indicator covers only the initial category-and-news load.
            Loading = true;
            await LoadFullContent();
            Loading = false;
        }

        private IAdFoxViewModel SetupItem(News model)
        {
            return new NewsItemVm(model);
        }
        
        private void OnSelectionChangedExecute(IAdFoxViewModel model)
        {
            if (!(model is NewsItemVm vm))
                return;
            switch (vm.Model.Type)
            {
                case NewsType.Text:
                    // Only text rows are collected, in list order, so the pager shows them as
                    // consecutive pages. Banners and other news types are left out.
                    var models = Items.Where(x => x is NewsItemVm && (x as NewsItemVm).Model.Type == NewsType.Text)
                        .Select(x => (x as NewsItemVm).Model).ToList();
                    // The category ID is passed along so the pager can fetch further news from the
                    // same category.
                    ShowViewModel<NewsContentsPagesViewModel>(
                        new NewsContentPagesBundle(Title.SelectedItem.ID, vm.Model, models));
                    break;
                case NewsType.Photo:
                    ShowViewModel<PhotoNewsContentViewModel>(
                        new PhotoNewsContentBundle(vm.Model.GalleryID, NavigationType.Push));
                    break;
                case NewsType.Video:
                    // Video news reuses the photo bundle type, carrying the gallery ID.
                    ShowViewModel<VideoNewsContentViewModel>(
                        new PhotoNewsContentBundle(vm.Model.GalleryID, NavigationType.Push));
                    break;
                case NewsType.Interview:
                case NewsType.Album:
                case NewsType.Match:
                    // These types have no in-app screen. They open in the browser only when a link
                    // exists; otherwise the selection does nothing.
                    if (!vm.Model.WebUrl.IsNullOrEmtpy())
                        Browser.OpenAsync(vm.Model.WebUrl);
                    break;
            }
        }
        
        private void OnCategorySelectionChangedExecute(Category category)
        {
            Loading = true;
            // The reload runs on a thread-pool task, and ReloadContent reads the category from
            // Title.SelectedItem itself.
            Task.Run(ReloadContent);
            Loading = false;
        }

        protected override async Task ReloadContent()
        {
            // Cached responses are dropped first so the reload fetches fresh data.
            Mvx.IoCProvider.Resolve<IApiCache>().ClearCache();
            await Task.Delay(500);
            _offset = 0;
            // If categories were loaded earlier, only the news list is fetched again; otherwise
            // the categories are retried first.
            if (!Title.Items.IsNullOrEmpty())
            {
                await LoadOnlyNewsContent();
            }
            else
            {
                await LoadFullContent();
            }
        }

        protected override async Task LoadMoreContent()
        {
            if (CanLoadMore)
            {
                try
                {
                    var news = await ApiService.LoadNewsInCategory(Title.SelectedItem.ID, _offset, NEWS_COUNT, OnUnbindCTS.Token);
                    if (!news.IsNullOrEmpty())
                    {
                        // Example: a full batch of 10 keeps paging on, while 4 stops it.
                        CanLoadMore = news.Count >= NEWS_COUNT;
                        var result = news.Select(SetupItem).ToList();
                        result.InsertBanners(Items, AFBannerPosition.News, 2, Items.Count + result.Count);
                        result.InsertBanners(Items, AFBannerPosition.News2, 7, 5);
                        // New rows are appended to the existing collection, keeping the rows
                        // already shown.
                        Items.AddRange(result);
                        _offset += news.Count;
                    }
                    else
                    {
                        CanLoadMore = false;
                    }
                }
                catch (ConnectionException e)
                {
                    OnConnectionException(e);
                }
                catch (System.Exception e)
                {
                    OnException(e);
                }
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }
        
        public override void Start()
        {
            base.Start();
            Task.Run(LoadContent);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // A view_news event is sent every time the view appears, not only on the first load.
            Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("view_news");
        }
    }
}
