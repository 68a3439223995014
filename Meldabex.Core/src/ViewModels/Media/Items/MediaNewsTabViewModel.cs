/*
 * Shows a paged list of news for one chosen category inside a media tab, with ad banners mixed
 * into each page. InitAsync runs LoadContentAsync on the thread pool. That method loads the
 * categories, fills Filter, and then fetches the first page for Filter.SelectedItem.
 * LoadMoreContent appends later pages, and ReloadContent resets paging and fetches again.
 * ReloadContent loads categories only when Filter has none yet, and a category change starts a
 * reload through ReloadCommand. The loaders share _offset, CanLoadMore and Items, while taps on
 * items open a screen or browser chosen by the news type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.News;
using Meldabex.Core.ViewModels.Filter;
using Meldabex.Core.ViewModels.Media.Abstract;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.Media.Items
{
    public class MediaNewsTabViewModel : BaseMediaTabViewModel<FilterCategoryItemViewModel>
    {
        /// <summary>
        /// Page size asked from the server, and also the threshold for CanLoadMore: a page shorter
        /// than this is taken as the last one.
        /// </summary>
        private const int NEWS_COUNT = 10;
        private readonly INewsService _apiService;
        /// <summary>
        /// Server offset for the next request, advanced by the number of news received.
        /// ReloadContent resets it to zero.
        /// </summary>
        private int _offset;

        public MediaNewsTabViewModel(INewsService apiService)
        {
            _apiService = apiService;
            TrackInAnalytics = true;
            AnalyticsName = "Новости";

            Filter = new FilterViewModel<FilterCategoryItemViewModel>
            {
                Title = NewsResources.SelectNewsRubric,
                OnSelectionChanged = OnCategorySelectionChangedAsync
            };
            
            Items = new MvxObservableCollection<IAdFoxViewModel>();
            EmptyText = NewsResources.NoData;
            
            SelectionChangedCommand = new MvxCommand<IAdFoxViewModel>(OnSelectionChanged);
        }
        
        public ICommand SelectionChangedCommand { get; }

        public override string Title => Resources.MeldabexResources.MenuNews;
        
        
        public MvxObservableCollection<IAdFoxViewModel> Items { get; }
        
        /// <summary>
        /// Инициализация полная, включая загрузку рубрик новостей
        /// </summary>
        public override Task InitAsync()
        {
            // Runs the whole load off the calling thread. The returned task completes when
            // categories and the first page are done or have failed.
            var loadTask =  Task.Run(LoadContentAsync);
            loadTask.ConfigureAwait(false);
            
            return loadTask;
        }

        /// <summary>
        /// Errors are passed to OnConnectionException or OnException instead of being thrown. If
        /// the category list comes back empty, neither Filter nor Items is touched.
        /// </summary>
        private async Task LoadFullContentAsync()
        {
            try
            {
                var categories = await _apiService.LoadNewsCategories(OnUnbindCTS.Token);    
                if (!categories.IsNullOrEmpty())
                {
                    Filter.Initialize(ToFilterItems(categories), true);
                    await LoadOnlyNewsContentAsync();
                }
            }
            catch (ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }
        
        
        /// <summary>
        /// Reads Filter.SelectedItem. Both callers reach this only after categories have been put
        /// into Filter, either here or by an earlier load.
        /// </summary>
        private async Task LoadOnlyNewsContentAsync()
        {
            try
            {
                var news = await _apiService.LoadNewsInCategory(this.Filter.SelectedItem.Id, _offset,
                                                                NEWS_COUNT, OnUnbindCTS.Token);

                // Waits half a second after the reply before the list is updated.
                await Task.Delay(500);
                if (!news.IsNullOrEmpty())
                {
                    // For example, 10 news gives true and paging goes on, while 7 news gives
                    // false.
                    CanLoadMore = news.Count >= NEWS_COUNT;

                    var items = news.Select(SetupItem).ToList();
                    // For example, with 0 items shown and 10 new ones this passes 10 to the first
                    // InsertBanners call. The second call uses the fixed values 7 and 5.
                    var offset = Items.Count + items.Count;
                    items.InsertBanners(Items, AFBannerPosition.News, 2, offset);
                    items.InsertBanners(Items, AFBannerPosition.News2,7,5);
                   
                    // Replaces everything shown with this page, so a reload does not keep the
                    // items of the previous category.
                    Items.SwitchTo(items);
                
                    // After two full pages of 10, _offset is 20.
                    _offset += news.Count;
                }
                else
                {
                    // An empty reply marks the tab empty and clears the items already shown.
                    IsEmpty = true;
                    CanLoadMore = false;
                    Items.Clear();
                }
                
            }
            catch (ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }
        
        /// <summary>
        /// Loading stays true for the whole category-and-first-page load. Because
        /// LoadFullContentAsync catches its own exceptions, Loading is reset even when the load
        /// fails.
        /// </summary>
        private async Task LoadContentAsync()
        {
            Loading = true;
            await LoadFullContentAsync().ConfigureAwait(false);
            Loading = false;
        }

        private IAdFoxViewModel SetupItem(Meldabex.API.Models.News model)
        {
            return new NewsItemVm(model);
        }
        
        private void OnSelectionChanged(IAdFoxViewModel model)
        {
            if (model is NewsItemVm itemModel)
            {
                switch (itemModel.Model.Type)
                {
                    case NewsType.Text:
                        // Gathers every loaded text news item, in list order, so the content
                        // screen gets the tapped item together with its siblings.
                        var list = Items
                            .Where(x => x is NewsItemVm && (x as NewsItemVm).Model.Type == NewsType.Text)
                            .Select(x => (x as NewsItemVm).Model).ToList();
                        ShowViewModel<
                            News.NewsContent.NewsContentsPagesViewModel>(new NewsContentPagesBundle(
                            this.Filter.SelectedItem.Id, itemModel.Model, list));
                        break;
                    case NewsType.Photo:
                        ShowViewModel<PhotoNews.PhotoNewsContent.PhotoNewsContentViewModel>(
                            new PhotoNewsContentBundle(itemModel.Model.GalleryID, NavigationType.Push));
                        break;
                    case NewsType.Video:
                        ShowViewModel<VideoNews.VideoNewsContent.VideoNewsContentViewModel>(
                            new PhotoNewsContentBundle(itemModel.Model.GalleryID, NavigationType.Push));
                        break;
                    case NewsType.Review:
                    case NewsType.Analytics:
                    case NewsType.Interview:
                        // Review, analytics and interview items open in the system browser only
                        // when they have a web address. News types not listed in this switch do
                        // nothing on tap.
                        if (!itemModel.Model.WebUrl.IsNullOrEmtpy())
                        {
                            Xamarin.Essentials.Browser.OpenAsync(itemModel.Model.WebUrl);
                        }
                        break;
                }
            }
        }
        
        private void OnCategorySelectionChangedAsync(FilterCategoryItemViewModel category)
        {
            // If ReloadCommand is not set, nothing happens. The reload task is started without
            // being awaited.
            ReloadCommand?.ExecuteAsync()?.ConfigureAwait(false);
        }
        
        protected override async Task ReloadContent()
        {
            // Paging restarts from the first page of the current category.
            _offset = 0;
            Reloading = true;
            
            // When no categories were loaded yet, for instance because the first load failed, the
            // categories are fetched again as well.
            if (!Filter.Items.IsNullOrEmpty())
            {
                await LoadOnlyNewsContentAsync();
            }
            else
            {
                await LoadFullContentAsync();
            }
            
            Reloading = false;
        }
        
        protected override async Task LoadMoreContent()
        {
            // No request is made once a short or empty page has been seen, until ReloadContent
            // runs.
            if (!CanLoadMore) return;
            
            try
            {
                var news = await _apiService.LoadNewsInCategory(Filter.SelectedItem.Id, _offset,
                    NEWS_COUNT, OnUnbindCTS.Token);

                // Unlike the first-page load, an empty reply here only stops paging and keeps the
                // items already shown.
                if (news.IsNullOrEmpty())
                {
                    CanLoadMore = false;
                    return;
                }
                
                CanLoadMore = news.Count >= NEWS_COUNT;

                var items = news.Select(SetupItem).ToList();
                var offset = Items.Count + items.Count;
                items.InsertBanners(Items, AFBannerPosition.News, 2, offset);
                items.InsertBanners(Items, AFBannerPosition.News2,7,5);
                
                // Appends the new page, with its banners, after the items already shown.
                Items.AddRange(items);
                _offset += news.Count;
            }
            catch (ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        internal static FilterCategoryItemViewModel[] ToFilterItems(List<Category> categories)
        {
            // The title falls back to Tab when Title is null or empty. For example, a Title of ""
            // with a Tab of "Sport" gives "Sport".
            return categories.Select(item => new FilterCategoryItemViewModel
            {
                Title = string.IsNullOrEmpty(item.Title) ? item.Tab : item.Title,
                Id = item.ID
            }).ToArray();
        }
    }
}
