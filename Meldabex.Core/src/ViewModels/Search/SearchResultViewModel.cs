/*
 * Runs a paged search and turns the results into clickable item view models. Initialization loads
 * the category list first and then the first page, because each request reads the selected
 * category's Type. A new search, a reload or a category change resets the offset and replaces the
 * list, while load-more moves the offset on by 15 and appends. Each page merges news, media,
 * matches and podcast episodes, newest first, then adds players and coaches at the end. Clicks are
 * routed by item type to navigation, and button commands from match items go to
 * HandleMatchItemCommand.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoNews.Items;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.Search.Items;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.VideoNews.Items;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.ViewModels.Web;
using Browser = Xamarin.Essentials.Browser;

namespace Meldabex.Core.ViewModels.Search
{
    public class SearchResultViewModel : RefreshViewModel
    {
        /// <summary>
        /// Page size. It is sent to the service as the count and is also the threshold for deciding
        /// whether another page may exist.
        /// </summary>
        private const int ResultLoadCount = 15;
        private readonly ISearchService _searchService;
        /// <summary>
        /// Stays true until Initialize finishes, so CanShowResult does not report an empty state
        /// while the first page is still loading.
        /// </summary>
        private bool _isFirstLoadResult = true;
        /// <summary>
        /// Offset of the first requested item. LoadSearchResult resets it to 0 and
        /// LoadMoreSearchResult adds 15 each time, so the third page is requested at 30.
        /// </summary>
        private int _resultOffset;

        private string _searchText;
        private MvxCommand _clearCommand;
        private IMvxAsyncCommand _searchCommand;
        private IMvxAsyncCommand<SearchCategoryViewModel> _categoryClickCommand;
        private MvxObservableCollection<BaseViewModel> _searchResultItems = new MvxObservableCollection<BaseViewModel>();
        private MvxObservableCollection<SearchCategoryViewModel> _searchCategories = new MvxObservableCollection<SearchCategoryViewModel>();
        private IMvxAsyncCommand<BaseViewModel> _itemClickCommand;

        public SearchResultViewModel(ISearchService searchService)
        {
            _searchService = searchService;
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public MvxObservableCollection<BaseViewModel> SearchResultItems
        {
            get => _searchResultItems;
            set => SetProperty(ref _searchResultItems, value);
        }

        /// <summary>
        /// This property is not raised when the collection changes on its own. SwitchToResults and
        /// Initialize raise it explicitly. Load-more only appends, so the count cannot drop to zero
        /// there.
        /// </summary>
        public bool CanShowResult => SearchResultItems.Count > 0 || _isFirstLoadResult;

        public MvxObservableCollection<SearchCategoryViewModel> SearchCategories
        {
            get => _searchCategories;
            set => SetProperty(ref _searchCategories, value);
        }

        public IMvxCommand ClearCommand => _clearCommand
                                           ?? (_clearCommand = new MvxCommand(OnClear));

        public IMvxAsyncCommand SearchCommand => _searchCommand
                                                 ?? (_searchCommand = new MvxAsyncCommand(OnSearch));

        public IMvxAsyncCommand<SearchCategoryViewModel> CategoryClickCommand => _categoryClickCommand
                                                                                 ?? (_categoryClickCommand = new MvxAsyncCommand<SearchCategoryViewModel>(OnCategoryClick));

        public override async Task Initialize()
        {
            // Categories must be loaded before results. GetSearchResult takes the selected
            // category with First, which throws when none is selected. That exception is caught by
            // the general handler and yields an empty page.
            Loading = true;

            await LoadSearchCategories();
            await LoadSearchResult();

            Loading = false;
            _isFirstLoadResult = false;

            await RaisePropertyChanged(nameof(CanShowResult));
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a copy of the incoming bundle data in SaveBundle before it is read as a
            // SearchBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<SearchBundle>();

            // Zero means the caller set no navigation type, so Push is used by default.
            VmNavigationType = bundle.NavigationType != 0
                ? bundle.NavigationType
                : NavigationType.Push;

            SearchText = bundle.SearchText;
        }

        protected override async Task ReloadContent()
        {
            await LoadSearchResult();
        }

        protected override async Task LoadMoreContent()
        {
            await LoadMoreSearchResult();
        }

        /// <summary>
        /// Only clears the text. The results stay as they are until the next search is run.
        /// </summary>
        private void OnClear()
        {
            SearchText = string.Empty;
        }

        private async Task OnSearch()
        {
            await LoadSearchResult();
        }

        private async Task OnCategoryClick(SearchCategoryViewModel selectedCategory)
        {
            // A null argument or a click on the category that is already selected does nothing.
            // Only a real change of category triggers a new request.
            if (selectedCategory == null)
                return;

            if (selectedCategory.IsSelected)
                return;

            // All categories are deselected before the clicked one is selected. GetSearchResult
            // uses the first selected category, so a stale flag on another entry would win if it
            // came earlier in the list.
            foreach (var category in SearchCategories)
                category.IsSelected = false;

            selectedCategory.IsSelected = true;

            await LoadSearchResult();
        }

        private async Task LoadSearchCategories()
        {
            try
            {
                var searchOptions = await _searchService.GetSearchOptions();

                // Each key/value pair from the service becomes a category, with the key as its
                // Type and the value as its display text.
                var categoryVms = searchOptions
                    .Select(dict => new SearchCategoryViewModel(dict.Key)
                    {
                        CategoryText = dict.Value
                    })
                    .ToList();

                var first = categoryVms.FirstOrDefault();
                // If the service returns no options, the collection is left untouched and no
                // category is selected.
                if (first == null)
                    return;

                // The first option becomes the default category for the initial search.
                first.IsSelected = true;

                SearchCategories.SwitchTo(categoryVms);
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        private async Task LoadSearchResult()
        {
            _resultOffset = 0;

            var result = await GetSearchResult();

            // GetSearchResult returns an empty array rather than null, so reading Length here is
            // safe. A full page of 15 merged items enables load-more, while 14 items disables it.
            var anyElements = !result.IsNullOrEmpty();
            var needLoadMore = result.Length >= ResultLoadCount;

            CanLoadMore = anyElements && needLoadMore;

            SwitchToResults(result);
        }

        private async Task LoadMoreSearchResult()
        {
            // Guards against load-more being triggered after the last page, or before any page has
            // enabled it.
            if (!CanLoadMore)
                return;

            _resultOffset += ResultLoadCount;

            var result = await GetSearchResult();

            // An empty page leaves both the list and CanLoadMore unchanged.
            if (result.IsNullOrEmpty())
                return;

            SearchResultItems.AddRange(result);

            // The rule is the same as on the first page: a page shorter than 15 items marks the
            // end.
            CanLoadMore = result.Length >= ResultLoadCount;
        }

        private async Task<BaseViewModel[]> GetSearchResult()
        {
            try
            {
                var searchText = SearchText;
                var offset = _resultOffset;
                var count = ResultLoadCount;
                // The text, offset, count and category are captured before the await. The request
                // therefore uses the values that were current when it started.
                var type = SearchCategories.First(category => category.IsSelected).Type;

                var searchResult = await _searchService.GetSearchResult(searchText, offset, count, type);

                // Each dated item is paired with its date so that the four content kinds can be
                // sorted together.
                var resultList = new List<Tuple<DateTimeOffset, BaseViewModel>>();

                resultList.AddRangeIfNotNull(searchResult.News?.Select(news => new Tuple<DateTimeOffset, BaseViewModel>(news.PublicationDate, new NewsItemVm(news))));

                resultList.AddRangeIfNotNull(searchResult.Media?.Select(media =>
                {
                    NewsItemVm vm;

                    // Media items get a subclass chosen by NewsType. ShowNews depends on this to
                    // open photo and video content, because it checks for these subclasses.
                    if (media.Type == NewsType.PhotoGalary)
                        vm = new PhotoNewsItemVm(media);
                    else if (media.Type == NewsType.VideoReview)
                        vm = new VideoNewsItemVm(media);
                    else
                        vm = new NewsItemVm(media);


                    return new Tuple<DateTimeOffset, BaseViewModel>(media.PublicationDate, vm);
                }));

                resultList.AddRangeIfNotNull(searchResult.Matches?.Select(match =>
                {
                    var matchVm = new MatchItemVM(match);

                    // Subscribes to the item's buttons so that tickets, broadcast, betting and
                    // settings actions are handled by this view model.
                    matchVm.CommandHandled += HandleMatchItemCommand;

                    return new Tuple<DateTimeOffset, BaseViewModel>(match.Date, matchVm);
                }));

                // Episode dates arrive as strings and are parsed here. A string that cannot be
                // parsed throws, the general catch reports it, and the whole page comes back
                // empty.
                resultList.AddRangeIfNotNull(searchResult.PodcastsEpisodes?.Select(episode => new Tuple<DateTimeOffset, BaseViewModel>(DateTimeOffset.Parse(episode.Date), new EpisodeItemViewModel(episode))));

                // Sorts newest first. OrderByDescending is stable, so items with equal dates keep
                // their insertion order: news, media, matches, then episodes.
                var result = resultList
                    .OrderByDescending(tuple => tuple.Item1)
                    .Select(tuple => tuple.Item2)
                    .ToList();

                // Players and coaches have no date, so they are added after the sorted items,
                // players first. They also count toward the page-size check.
                result.AddRangeIfNotNull(searchResult.Players?.Select(player => new PersonSearchViewModel(player)));
                result.AddRangeIfNotNull(searchResult.Coaches?.Select(coach => new PersonSearchViewModel(coach)));

                return result.ToArray();
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }

            return Array.Empty<BaseViewModel>();
        }

        private void SwitchToResults(IEnumerable<BaseViewModel> results)
        {
            // Replaces the whole list and then raises CanShowResult, because an empty result
            // switches the view to the no-result state.
            SearchResultItems.SwitchTo(results);
            RaisePropertyChanged(nameof(CanShowResult));
        }

        #region ItemClick

        public IMvxAsyncCommand<BaseViewModel> ItemClickCommand => _itemClickCommand
                                                                   ?? (_itemClickCommand = new MvxAsyncCommand<BaseViewModel>(OnItemClick));
        /// <summary>
        /// Resolved from the IoC container on first use and cached, so a view model that never
        /// opens a match broadcast never resolves it.
        /// </summary>
        private IDeeplinkNavigationVmService _deeplinkNavigationVmService;
        public IDeeplinkNavigationVmService DeeplinkNavigationVmService => _deeplinkNavigationVmService
            ?? (_deeplinkNavigationVmService = Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>());


        private async Task OnItemClick(BaseViewModel resultItem)
        {
            if (resultItem == null)
                return;

            // PhotoNewsItemVm and VideoNewsItemVm derive from NewsItemVm, so they fall into the
            // first case and are told apart by ShowNews. Any other item type is ignored.
            switch (resultItem)
            {
                case NewsItemVm newsItem:
                    await ShowNews(newsItem);
                    break;

                case MatchItemVM matchItem:
                    await ShowMatch(matchItem);
                    break;

                case EpisodeItemViewModel episodeItem:
                    await ShowPodcastEpisode(episodeItem);
                    break;
                case PersonSearchViewModel personSearch:
                    await ShowPerson(personSearch.Model);
                    break;
            }
        }

        private async Task ShowNews(NewsItemVm newsItem)
        {
            switch (newsItem.Model.Type)
            {
                case NewsType.News:
                    // For plain news, the pager receives every News-typed model currently in the
                    // results, in display order, together with the clicked one. This lets the user
                    // swipe through the other search hits.
                    var news = SearchResultItems
                        .Where(item => item is NewsItemVm)
                        .ToList();

                    var contentBundle = new NewsContentPagesBundle(null, newsItem.Model, news
                        .Where(x => x is NewsItemVm && (x as NewsItemVm).Model.Type == NewsType.News)
                        .Select(y => (y as NewsItemVm).Model).ToList());

                    await NavigationService.Navigate<NewsContentsPagesViewModel>(contentBundle);
                    break;
                case NewsType.PhotoGalary:
                    // This opens only when the item was built as PhotoNewsItemVm. A news entry of
                    // this type that arrived under News is a plain NewsItemVm, so the click does
                    // nothing.
                    if (newsItem is PhotoNewsItemVm photoGalaryItem)
                        await NavigationService.Navigate<PhotoNewsContentViewModel>(new PhotoNewsContentBundle(photoGalaryItem.Model));
                    break;
                case NewsType.VideoReview:
                    if (newsItem is VideoNewsItemVm video)
                        await NavigationService.Navigate<VideoNewsContentViewModel>(new VideoNewsContentBundle(video.Model));
                    break;
                case NewsType.VideoBroadcast:
                case NewsType.ExternalVideoNews:
                case NewsType.Blog:
                    // These types have no in-app screen. They open their WebUrl in the system
                    // browser on the main thread, and an empty URL makes the click a no-op.
                    if (!newsItem.Model.WebUrl.IsNullOrEmtpy())
                        await InvokeOnMainThreadAsync(async () =>
                        {
                            try
                            {
                                await Browser.OpenAsync(newsItem.Model.WebUrl);
                            }
                            catch (Exception e)
                            {
                                // An error from opening the browser is reported here and is not
                                // passed up to the command.
                                OnException(e);
                            }
                        });
                    break;
            }
        }

        private async Task ShowMatch(MatchItemVM matchItem)
        { 
            // The match screen is opened by the match's Id with DoublePush navigation.
            await NavigationService.Navigate<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, matchItem.Model.Id));
        }

        private async Task ShowPodcastEpisode(EpisodeItemViewModel episodeItem)
        {
            // The episode item's own ShowCommand handles opening it, so the search screen adds no
            // logic of its own.
            await episodeItem.ShowCommand.ExecuteAsync();
        }

        private async Task ShowPerson(TeamPlayer model)
        {
            // The selected player or coach model is passed directly, with an empty string as the
            // bundle's second argument.
            await NavigationService.Navigate<PersonViewModel>(new PersonBundle(NavigationType.Push, string.Empty, model));
        }

        #endregion

        private void HandleMatchItemCommand(object sender, MatchCommandEventArgs e)
        {
            // Every case except settings first checks that the match model and the relevant URL
            // are present, and does nothing otherwise.
            switch (e.Which)
            {
                case MatchCommandType.Tickets:
                    // Tickets open inside the app in a web view, with the localized menu title in
                    // upper case as its header.
                    if (e.Model != null && !e.Model.BuyTicketsUrl.IsNullOrEmpty())
                        ShowViewModel<WebWithHeaderViewModel>(new WebBundle(
                            NavigationType.Push,
                            e.Model.BuyTicketsUrl,
                            MenuResources.Tickets.ToUpper(),
                            false));
                    break;
                case MatchCommandType.TvBroadcast:
                    if (e.Model != null && !e.Model.VideoBroadcastUrl.IsNullOrEmpty())
                        DeeplinkNavigationVmService.NavigateTo(e.Model.VideoBroadcastUrl);
                    break;
                case MatchCommandType.Winline:
                    if (e.Model?.Winline?.FreebetBtn != null && !e.Model.Winline.FreebetBtn.Url.IsNullOrEmpty())
                    {
                        // The freebet link opens in the external browser. The call is not awaited,
                        // so this handler returns immediately.
                        Browser.OpenAsync(e.Model.Winline.FreebetBtn.Url);
                    }
                    break;
                case MatchCommandType.WinlineKoef:
                    if (e.Model?.Winline != null && !e.Model.Winline.KoefUrl.IsNullOrEmpty())
                    {
                        // The odds link also opens externally and is not awaited.
                        Browser.OpenAsync(e.Model.Winline.KoefUrl);
                    }
                    break;
                case MatchCommandType.VideoReview:
                    if (e.Model != null && !e.Model.TranslationsUrl.IsNullOrEmpty())
                        DeeplinkNavigationVmService.NavigateTo(e.Model.TranslationsUrl);
                    break;
                case MatchCommandType.Setgtings:
                    // Settings open without any match data, so this case does not check the model.
                    ShowViewModel<SettingsV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;
            }
        }
    }
}
