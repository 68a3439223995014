/*
 * Shows paged video items from the media service for a user-chosen category, with ad banners mixed
 * into the list. InitAsync runs LoadContentAsync on the thread pool; it fetches the categories,
 * fills the Filter with them and then loads the first page. Picking another category in the Filter
 * calls ReloadContent, which resets _offset and reloads either the categories or just the first
 * page. LoadMoreContent appends later pages while CanLoadMore holds. _offset is the shared paging
 * position used by all three load paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.News;
using Meldabex.Core.ViewModels.Filter;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Media.Abstract;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.VideoNews.Items;

namespace Meldabex.Core.ViewModels.Media.Items
{
    /// <summary>
    /// Club video tab: paged video in the selected category, with ad banners. It follows the same
    /// paging rules as the news tab.
    /// </summary>
    public class MediaMeldabexTvTabViewModel : BaseMediaTabViewModel<FilterCategoryItemViewModel>
    {
        /// <summary>
        /// Page size. A reply with fewer than 10 items sets CanLoadMore to false, which stops
        /// further paging.
        /// </summary>
        private const int NEWS_COUNT = 10;
        private readonly IMediaService _mediaService;
        /// <summary>
        /// Count of video items fetched so far in the current category, with banners not counted;
        /// it is sent as the request offset.
        /// </summary>
        private int _offset;

        public MediaMeldabexTvTabViewModel(IMediaService mediaService)
        {
            _mediaService = mediaService;
            TrackInAnalytics = true;
            AnalyticsName = "Клуб-ТВ";

            // The Filter starts with no items until LoadFullContentAsync fills it, and its
            // selection callback drives category reloads.
            Filter = new FilterViewModel<FilterCategoryItemViewModel>
            {
                Title = NewsResources.SelectNewsRubric,
                OnSelectionChanged = OnCategorySelectionChangedAsync
            };
                
            Items = new MvxObservableCollection<IAdFoxViewModel>();
             
            // Only VideoNewsItemVm taps open a screen, so taps on any other item type in the list,
            // such as banners, do nothing.
            SelectionChangedCommand = new MvxCommand<IAdFoxViewModel>(OnSelectionChanged);
        }

        public IMvxCommand SelectionChangedCommand { get; }

        public override string Title => Resources.Main.MainResources.MeldabexTvTitle;

        private MvxObservableCollection<IAdFoxViewModel> _items;
        public MvxObservableCollection<IAdFoxViewModel> Items
        {
            get => _items;
            // Raises change notification so that bound views pick up a replaced collection.
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Инициализация полная, включая загрузку рубрик
        /// </summary>
        public override Task InitAsync()
        {
            // The returned task completes after the categories and the first page are loaded, with
            // Loading set to true in between.
            return Task.Run(LoadContentAsync);
        }

        /// <summary>
        /// Unlike the news tab, this does not set Reloading; the category change handler sets it
        /// around the call.
        /// </summary>
        protected override Task ReloadContent()
        {
            _offset = 0;
            // An empty Filter means the categories were never loaded, or came back empty, so they
            // are fetched again; otherwise the categories already loaded are reused.
            if (Filter.Items.IsNullOrEmpty())
            {
                return LoadFullContentAsync();
            }

            return LoadOnlyNewsContentAsync();
        }
        
        protected override Task LoadMoreContent()
        {
            // Runs on the thread pool. The collection and _offset are changed only on the main
            // thread.
            return Task.Run(async () =>
            {
                if (!CanLoadMore) return;

                try
                {
                    var news = await _mediaService.LoadVideoNewsInCategory(Filter.SelectedItem.Id, _offset,
                        NEWS_COUNT, OnUnbindCTS.Token);

                    if (news.IsNullOrEmpty())
                    {
                        CanLoadMore = false;
                        return;
                    }

                    // For example, a reply of 10 items keeps paging on, while 7 items marks this
                    // as the last page.
                    CanLoadMore = news.Count >= NEWS_COUNT;

                    var items = news.Select(SetupItem).ToList();
                    // Counts items already shown plus the new ones; for example, 20 shown and 10
                    // new gives 30.
                    var offset = Items.Count + items.Count;
                    items.InsertBanners(Items, AFBannerPosition.Media,2,offset);
                    items.InsertBanners(Items, AFBannerPosition.Media2,7,5);

                    InvokeOnMainThread(() =>
                    {
                        Items.AddRange(items);
                        // _offset is advanced on the main thread together with the collection, so
                        // the next page request sees both updated at once.
                        _offset += news.Count;
                    });
                }
                catch (ConnectionException e)
                {
                    // A failed request leaves CanLoadMore unchanged, so a later scroll tries the
                    // same offset again.
                    OnConnectionException(e);
                }
                catch (Exception e)
                {
                    OnException(e);
                }
            });
        }
        
        private async Task LoadFullContentAsync()
        {
            try
            {
                var categories = await _mediaService.LoadVideoNewsCategories(OnUnbindCTS.Token);
                // With no categories the Filter stays empty and no video is requested, so Items
                // keeps whatever it held.
                if (!categories.IsNullOrEmpty())
                {
                    // LoadOnlyNewsContentAsync reads Filter.SelectedItem.Id right after this, so
                    // the Filter must be filled first.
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
        
        private async Task LoadOnlyNewsContentAsync()
        {
            try
            {
                // _offset is 0 here on the first load and after ReloadContent.
                var news = await _mediaService.LoadVideoNewsInCategory(this.Filter.SelectedItem.Id, _offset,
                    NEWS_COUNT, OnUnbindCTS.Token);

                if (!news.IsNullOrEmpty())
                {
                    CanLoadMore = news.Count >= NEWS_COUNT;

                    InvokeOnMainThread(() =>
                    {
                        // The list is cleared first, so the banner offset is counted from the new
                        // page alone; a full page of 10 gives 10.
                        Items.Clear();
                        var items = news.Select(SetupItem).ToList();
                        var offset = Items.Count + items.Count;
                        items.InsertBanners(Items, AFBannerPosition.Media, 2, offset);
                        items.InsertBanners(Items, AFBannerPosition.Media2, 7, 5);
                    
                        Items.AddRange(items);
                    
                        // After a full first page _offset is 10, so LoadMoreContent asks for the
                        // items that follow.
                        _offset += news.Count;
                    });
                }
                else
                {
                    // An empty reply stops paging and removes the items already shown.
                    CanLoadMore = false;
                    InvokeOnMainThread(() => Items.Clear());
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
        
        private async Task LoadContentAsync()
        {
            // Loading is cleared even when a request fails, because LoadFullContentAsync catches
            // its own exceptions.
            Loading = true;
            await LoadFullContentAsync().ConfigureAwait(false);
            Loading = false;
        }
        
        private IAdFoxViewModel SetupItem(Meldabex.API.Models.VideoNews model)
        {
            return new VideoNewsItemVm(model);
        }
        
        private void OnSelectionChanged(IAdFoxViewModel model)
        {
            if (model is VideoNewsItemVm itemModel)
            {
                // Passes the tapped item's model to the detail screen, which is pushed onto the
                // navigation stack.
                ShowViewModel<VideoNews.VideoNewsContent.VideoNewsContentViewModel>(new VideoNewsContentBundle(itemModel.Model, NavigationType.Push));
            }
        }
        
        /// <summary>
        /// async void: exceptions from ReloadContent are caught inside it, so nothing escapes to
        /// the caller.
        /// </summary>
        private async void OnCategorySelectionChangedAsync(FilterTextItemViewModel category)
        {
            // Reloading stays true until both the category request, if one is needed, and the page
            // request are done.
            Reloading = true;
            await ReloadContent();
            Reloading = false;
        }

        internal static FilterCategoryItemViewModel[] ToFilterItems(List<Category> categories)
        {
            // Falls back to Tab when Title is null or empty; for example, Title "" with Tab "X"
            // gives "X".
            return categories.Select(item => new FilterCategoryItemViewModel
            {
                Title = string.IsNullOrEmpty(item.Title) ? item.Tab : item.Title,
                Id = item.ID
            }).ToArray();
        }
    }
}
