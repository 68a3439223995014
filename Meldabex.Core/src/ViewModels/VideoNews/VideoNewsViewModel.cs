/*
 * Lists video news page by page for the selected category, with ad banners mixed into the items.
 * In normal mode Start loads the categories, initializes Title and fetches the first page.
 * Changing the category resets _offset and reloads, and LoadMoreContent appends the next page
 * using the same offset. In single mode the bundle's MediaVideos become the whole list, paging is
 * switched off and nothing is loaded. Tapping an item opens VideoNewsContentViewModel with either
 * the item's model or its MediaVideo, depending on the mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.ViewModels.VideoNews.Items;
using Meldabex.Core.Resources.VideoNews;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.Models;
using Meldabex.Core.Extentions;
using ConnectionBase.Exceptions;

namespace Meldabex.Core.ViewModels.VideoNews
{
    public class VideoNewsViewModel : RefreshViewModel
    {
        /// <summary>
        /// Spacing of the Media2 banners; passed to InsertBanners as adsFrequency.
        /// </summary>
        private const int ADS_FREQUENCY = 5;

        private int _lastAdsPosition;
        /// <summary>
        /// Page size requested from the server; a shorter page ends paging.
        /// </summary>
        private const int NEWS_COUNT = 10;
        /// <summary>
        /// Counts news items already loaded, not banners, and is sent as the server offset.
        /// </summary>
        private int _offset;

        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<IAdFoxViewModel>(OnSelectionChangedExecute));

        public TitleCategoriesFrame Title { get; private set; }

        private MvxObservableCollection<IAdFoxViewModel> _items;
        public MvxObservableCollection<IAdFoxViewModel> Items
        {
            get => _items;
            // Unlike SetProperty, this raises the change even when the same instance is assigned
            // again.
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        private bool _singleMode;
        public bool SingleMode
        {
            get => _singleMode;
            set => SetProperty(ref _singleMode, value);
        }

        protected IMediaService ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IMediaService>());
        private IMediaService _apiService;

        public VideoNewsViewModel()
        {
            TrackInAnalytics = true;
            AnalyticsName = "Раздел \"Медиа\" \\ Меню - Клуб ТВ Параметр";
            AnalyticsClass = "Меню - Клуб ТВ";

            Title = new TitleCategoriesFrame(VideoNewsResources.Title)
            {
                OnSelectionChanged = OnCategorySelectionChangedExecute
            };

            Items = new MvxObservableCollection<IAdFoxViewModel>();
        }

        private void InitFromBundle(VideoNewsBundle bundle)
        {
            VmNavigationType = bundle.NavigationType == NavigationType.NotSet ? NavigationType.ClearAndPush : bundle.NavigationType;

            // A non-empty MediaVideos list switches to single mode; Start then skips loading.
            if (bundle.MediaVideos?.Any() == true)
            {
                CanLoadMore = false;
                SingleMode = true;
                Items = new MvxObservableCollection<IAdFoxViewModel>(bundle.MediaVideos.Select(t => new VideoNewsItemVm(t)));
            }
        }

        private async Task LoadFullContent()
        {
            try
            {
                var categories = await ApiService.LoadVideoNewsCategories(OnUnbindCTS.Token);
                // With no categories, Title stays uninitialized and the list is not loaded.
                if (!categories.IsNullOrEmpty())
                {
                    Title.Init(categories);

                    await LoadOnlyNewsContent();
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
        }

        private async Task LoadOnlyNewsContent()
        {
            try
            {
                var news = await ApiService.LoadVideoNewsInCategory(Title.SelectedItem.ID, _offset, NEWS_COUNT, OnUnbindCTS.Token);
                if (!news.IsNullOrEmpty())
                {
                    // With NEWS_COUNT = 10, a full page of 10 keeps paging on; a page of 7 means
                    // no further pages.
                    CanLoadMore = news.Count >= NEWS_COUNT;

                    InvokeOnMainThread(() =>
                    {
                        // Items is cleared only after new data arrives, so a failed reload keeps
                        // the old list on screen.
                        Items.Clear();

                        var items = news.Select(SetupItem).ToList();
                        // On a reload Items was just cleared, so for a first page of 10 the last
                        // argument is 0 + 10 = 10. Media2 banners use ADS_FREQUENCY.
                        items.InsertBanners(Items, AFBannerPosition.Media, 2, Items.Count + items.Count);
                        items.InsertBanners(Items, AFBannerPosition.Media2, 7, ADS_FREQUENCY);
                        Items.AddRange(items);

                        // Advances by news count only, so after two pages of 10 the next request
                        // starts at 20 whatever the number of banners.
                        _offset += news.Count;
                    });
                }
                else
                {
                    CanLoadMore = false;
                    // An empty category also empties the list on screen.
                    InvokeOnMainThread(() => Items.Clear());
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
        }

        private async Task LoadContent()
        {
            Loading = true;
            await LoadFullContent();
            Loading = false;
        }

        private IAdFoxViewModel SetupItem(Meldabex.API.Models.VideoNews model) => new VideoNewsItemVm(model);

        private void OnSelectionChangedExecute(IAdFoxViewModel model)
        {
            // Banner entries and other non-news items in the list are ignored on tap.
            if (!(model is VideoNewsItemVm videoNewsItem)) return;
            if (!SingleMode)
            {
                // Normal mode passes the VideoNews model; single mode passes the MediaVideo, so
                // the content screen shows it without loading.
                ShowViewModel<VideoNewsContentViewModel>(new VideoNewsContentBundle(videoNewsItem.Model, NavigationType.Push));
            }
            else
            {
                ShowViewModel<VideoNewsContentViewModel>(new VideoNewsContentBundle(videoNewsItem.MediaVideo, NavigationType.Push));
            }
        }

        private async void OnCategorySelectionChangedExecute(Category category)
        {
            Loading = true;
            // The category's Tab becomes the analytics class and is reported before the reload.
            AnalyticsClass = category.Tab;
            FirebaseAnalytics?.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
            await ReloadContent();
            Loading = false;
        }

        protected override Task ReloadContent()
        {
            _offset = 0;
            // If categories were never loaded, a reload fetches them first; otherwise only the
            // first page of the current category is fetched again.
            return Title.Items.IsNullOrEmpty() ? LoadFullContent() : LoadOnlyNewsContent();
        }

        /// <summary>
        /// Runs on the thread pool; banners are merged into the new page in the background, and
        /// only the append runs on the main thread.
        /// </summary>
        protected override Task LoadMoreContent() => Task.Run(async () =>
        {
            if (!CanLoadMore) return;

            try
            {
                var news = await ApiService.LoadVideoNewsInCategory(Title.SelectedItem.ID, _offset, NEWS_COUNT, OnUnbindCTS.Token);
                if (!news.IsNullOrEmpty())
                {
                    CanLoadMore = news.Count >= NEWS_COUNT;

                    var items = news.Select(SetupItem).ToList();
                    // Here Items still holds all earlier pages, so the count passed grows with
                    // every page: after one page of 10 plus its banners, those entries are counted
                    // too.
                    items.InsertBanners(Items, AFBannerPosition.Media, 2, Items.Count + items.Count);
                    items.InsertBanners(Items, AFBannerPosition.Media2, 7, ADS_FREQUENCY);

                    InvokeOnMainThread(() =>
                    {
                        Items.AddRange(items);
                        // The offset is advanced inside the same main-thread callback as the
                        // append, so it changes only once the items are shown.
                        _offset += news.Count;
                    });
                }
                else CanLoadMore = false;
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        });

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            var bundle = parameters.ReadAs<VideoNewsBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();

            // In single mode the list was already built from the bundle in InitFromBundle.
            if (SingleMode) return;
            Task.Run(LoadContent);
        }
    }
}
