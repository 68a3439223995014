/*
 * Lists photo news for the category chosen in the Title frame, fetched NEWS_COUNT at a time from
 * _offset, with banners added through InsertBanners. Start runs LoadContent, which loads the
 * categories and then the first page. A category change or a refresh goes through ReloadContent,
 * which resets _offset and reloads the categories only when none are held. LoadMoreContent appends
 * the next page while CanLoadMore holds. Tapping a news entry pushes PhotoNewsContentViewModel
 * with that entry's model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.PhotoNews.Items;

namespace Meldabex.Core.ViewModels.PhotoNews
{
    public class PhotoNewsViewModel : RefreshViewModel
    {
        private const int ADS_FREQUENCY = 5;
        private int _lastAdsPosition;
        private const int NEWS_COUNT = 10;
        /// <summary>
        /// Number of news items received so far in the current category; it is the next request's
        /// offset, e.g. 0, then 10 after a full first page.
        /// </summary>
        private int _offset;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<IAdFoxViewModel>(OnSelectionChangedExecute));

        private IMvxCommand _selectionChangedCommand;

        public TitleCategoriesFrame Title { get; private set; }
        /// <summary>
        /// Holds news entries and banners alike, hence the IAdFoxViewModel element type.
        /// </summary>
        public MvxObservableCollection<IAdFoxViewModel> Items { get; }

        protected IMediaService ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IMediaService>());

        private IMediaService _apiService;

        public PhotoNewsViewModel()
        {
            TrackInAnalytics = true;
            AnalyticsName = "Раздел \"Медиа\" \\ Меню - Листинг фотографий";
            AnalyticsClass = "Меню - Листинг фотографий";
            // The frame calls OnCategorySelectionChangedExecute whenever the user picks another
            // category.
            Title = new TitleCategoriesFrame(Resources.PhotoNews.PhotoNewsResources.Title)
            {
                OnSelectionChanged = OnCategorySelectionChangedExecute
            };
            Items = new MvxObservableCollection<IAdFoxViewModel>();
        }

        private void InitFromBundle(BaseBundle bundle)
        {
            // A bundle with no navigation type falls back to ClearAndPush.
            VmNavigationType = bundle.NavigationType == Models.NavigationType.None
                ? Models.NavigationType.ClearAndPush
                : bundle.NavigationType;
        }

        private async Task LoadFullContent()
        {
            try
            {
                var categories = await ApiService.LoadPhotoNewsCategories(OnUnbindCTS.Token);
                // With no categories there is no selected category to query, so no news are loaded
                // and Items stays as it was.
                if (!categories.IsNullOrEmpty())
                {
                    Title.Init(categories);
                    await LoadOnlyNewsContent();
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
        }

        private async Task LoadOnlyNewsContent()
        {
            try
            {
                var news = await ApiService.LoadPhotoNewsInCategory(Title.SelectedItem.ID, _offset, NEWS_COUNT, OnUnbindCTS.Token);

                if (!news.IsNullOrEmpty())
                {
                    // A full page means more may follow: 10 returned keeps paging on, 7 turns it
                    // off.
                    CanLoadMore = news.Count >= NEWS_COUNT;
                    InvokeOnMainThread(() =>
                    {
                        // A reload replaces the list, so the old entries are cleared before
                        // banners are placed.
                        Items.Clear();
                        var items = news.Select(SetupItem).ToList();

                        // After Clear, Items.Count is 0, so the last argument here equals the page
                        // size, e.g. 10 for a full page.
                        items.InsertBanners(Items, Models.AFBannerPosition.Media, 2, Items.Count + items.Count);
                        items.InsertBanners(Items, Models.AFBannerPosition.Media2, 7, ADS_FREQUENCY);

                        Items.AddRange(items);
                        _offset += news.Count;
                    });
                }
                else
                {
                    // An empty category clears the list and stops further paging.
                    CanLoadMore = false;
                    InvokeOnMainThread(() => Items.Clear());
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
        }

        private async Task LoadContent()
        {
            Loading = true;
            await LoadFullContent();
            Loading = false;
        }

        private IAdFoxViewModel SetupItem(API.Models.PhotoNews model)
        {
            return new PhotoNewsItemVm(model);
        }

        private void OnSelectionChangedExecute(IAdFoxViewModel model)
        {
            // Only news entries open the content page; entries of any other type are ignored.
            if (model is PhotoNewsItemVm item)
            {
                ShowViewModel<PhotoNewsContent.PhotoNewsContentViewModel>(new PhotoNewsContentBundle(item.Model,
                    Models.NavigationType.Push));
            }
        }

        private async void OnCategorySelectionChangedExecute(Category category)
        {
            Loading = true;
            // The category's Tab becomes the analytics class, and the screen is reported again
            // before the reload.
            AnalyticsClass = category.Tab;
            FirebaseAnalytics?.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
            await ReloadContent();
            Loading = false;
        }

        protected override Task ReloadContent()
        {
            // Every reload starts the category from its first page.
            _offset = 0;
            // Categories are fetched again only if the first load got none; otherwise only the
            // selected category's news are reloaded.
            if (Title.Items.IsNullOrEmpty())
                return LoadFullContent();
            return LoadOnlyNewsContent();
        }

        protected override async Task LoadMoreContent()
        {
            await Task.Run(async () =>
            {
                // Stops once a short or empty page has been seen, until the next reload sets
                // CanLoadMore again.
                if (!CanLoadMore)
                    return;

                try
                {
                    var news = await ApiService.LoadPhotoNewsInCategory(Title.SelectedItem.ID,
                        _offset,
                        NEWS_COUNT,
                        OnUnbindCTS.Token);
                    if (!news.IsNullOrEmpty())
                    {
                        CanLoadMore = news.Count >= NEWS_COUNT;
                        var items = news.Select(SetupItem).ToList();

                        // Here Items still holds the earlier pages, so the last argument is the
                        // total after appending, e.g. 10 shown plus 10 new gives 20.
                        items.InsertBanners(Items, Models.AFBannerPosition.Media, 2, Items.Count + items.Count);
                        items.InsertBanners(Items, Models.AFBannerPosition.Media2, 7, ADS_FREQUENCY);

                        InvokeOnMainThread(() =>
                        {
                            Items.AddRange(items);
                            // The offset advances by the news count alone; inserted banners do not
                            // count toward it.
                            _offset += news.Count;
                        });
                    }
                    else
                        CanLoadMore = false;
                }
                catch (ConnectionBase.Exceptions.ConnectionException ex)
                {
                    OnConnectionException(ex);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                }
            });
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
    }
}
