/*
 * Builds the ordered list of blocks on a match's live tab, choosing and ordering them by the match
 * status. SetItems first loads the news and text-broadcast bundles, then adds team, tournament,
 * broadcast and news blocks, and publishes the list. Only after that does it insert the statistics
 * section into a reserved position; for finished matches that section is loaded in parallel. Every
 * loader call goes through one wrapper that reports failures and yields null or an empty bundle,
 * so one failing block does not stop the rest of the list being built. Taps on rows are routed by
 * SelectionChanged to in-app news screens or the system browser, and statistics links ask the
 * owner to switch tabs.
 */
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.News;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;

namespace Meldabex.Core.ViewModels.Matches.Match.Items
{
    public class MatchLiveTabViewModel : BaseMatchTabViewModel<BaseViewModel>
    {
        #region Fields

        /// <summary>
        /// Supplies every block; each load call receives the current Match and OnUnbindCTS.Token.
        /// </summary>
        private readonly IMatchLiveBlockLoaderService _matchLiveBlockLoaderService;
        /// <summary>
        /// Owner-supplied tab switcher used only by OnAllStatisticTap; it may be null, in which
        /// case statistics taps do nothing.
        /// </summary>
        private readonly Action<MatchTabType> _changeTabAction;

        #endregion

        #region Constructor

        /// <summary>
        /// The base is fixed to the Live tab type, and the selection command is created once here
        /// for the whole life of the view model.
        /// </summary>
        public MatchLiveTabViewModel(IMatchLiveBlockLoaderService matchLiveBlockLoaderService, Action<MatchTabType> changeTabAction) : base(MatchTabType.Live)
        {
            _matchLiveBlockLoaderService = matchLiveBlockLoaderService;
            _changeTabAction = changeTabAction;

            SelectionChangedCommand = new MvxCommand<BaseViewModel>(SelectionChanged);
        }

        #endregion

        #region Properties

        public ICommand SelectionChangedCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the whole list on each call. For a finished match the order is: after-match
        /// news, tournament table, statistics, current line-ups, after-match, in-game and pre-match
        /// broadcast, then main news. Otherwise it is: after-match and in-game broadcast, starting
        /// line-ups, pre-match broadcast, a tournament table when within a day of kickoff, main
        /// news, and a banner if the match is live. The returned task completes only after the
        /// statistics are inserted.
        /// </summary>
        public override async Task SetItems(API.Models.Match match, bool isMatchCacheSameWithResponse = false)
        {
            // Reads the match argument rather than Match, because it runs before the base call.
            SetAnalyticsNameAndClass(match);
            // Awaited first, because every loader below reads Match rather than the match
            // argument.
            await base.SetItems(match, isMatchCacheSameWithResponse);

            var items = new List<BaseViewModel>();

            //Блоки новости до начала и после матча
            var newsBlocks = await GetNewsBlocksAsync();

            // Both bundles are awaited one after the other, and their parts are spread across the
            // list below; neither is null here because of the Empty fallbacks.
            var textBroadcast = await GetTextBroadcastBlocksAsync();

            //Блоки после матча
            if (Match.Status == MatchStatus.Result)
            {
                items.AddRangeIfNotNull(newsBlocks.AfterMatchNewsBlocks);
                items.AddIfNotNull(await LoadTournamentBlockAsync());
            }

            // Reserved index for the statistics section, just past the after-match news and
            // tournament block. For example, two after-match news blocks plus a tournament table
            // give 3, so statistics later land ahead of the current line-ups. For any other status
            // the index is 0, but nothing is inserted.
            var statisticsPosition = items.Count;
            var statisticItems = new List<BaseViewModel>();

            // Started without awaiting, so the statistics load overlaps the loads that follow; its
            // result goes into a separate list, not into items.
            var statisticTask = Task.Run(async () =>
            {
                if (Match.Status == MatchStatus.Result)
                    statisticItems.AddIfNotNull(await GetStatisticBlockAsync());
            });

            if (Match.Status == MatchStatus.Result)
                items.AddIfNotNull(await GetCurrentTeamsBlockAsync());

            items.AddRangeIfNotNull(textBroadcast.AfterTextBroadcastBlocks);
            items.AddRangeIfNotNull(textBroadcast.InGameTextBroadcastBlocks);

            //Блоки до матча
            if (Match.Status != MatchStatus.Result)
                items.AddIfNotNull(await GetStartTeamsBlockAsync());

            items.AddRangeIfNotNull(textBroadcast.BeforeTextBroadcastBlocks);

            if (Match.Status != MatchStatus.Result)
            {
                // True from 24 hours before Match.Date onward; for a 19:00 kickoff, the table
                // appears from 19:00 the previous day.
                if (DateTimeOffset.Now > Match.Date.AddDays(-1))
                    items.AddIfNotNull(await LoadTournamentBlockAsync());
            }

            items.AddRangeIfNotNull(newsBlocks.MainMatchNewsBlocks);

            if (Match.Status == MatchStatus.Live)
                items.Add(new AFBannerFrame { Position = AFBannerPosition.MatchCenterLiveInGame });

            // Published at once, before statistics arrive, so the rest of the tab is not held back
            // by that block.
            Items.ReplaceWith(items);

            await RaisePropertyChanged("IsAvailableItems");

            // Inserting one item at a time while incrementing the index keeps the statistic items
            // in their loaded order at the reserved slot. An empty or failed load leaves Items as
            // published.
            await Task.Run(async () =>
            {
                await statisticTask;
                if(statisticItems.IsNullOrEmpty())
                    return;
                foreach (var item in statisticItems)
                    Items.Insert(statisticsPosition++, item);
            });
        }

        /// <summary>
        /// Falls back to an empty bundle, so the property reads in SetItems never hit null after a
        /// failed load.
        /// </summary>
        private async Task<LoadedMatchNewsBlocks> GetNewsBlocksAsync()
        {
            return await GetWithConnectionExceptionHandling(() => _matchLiveBlockLoaderService.LoadNewsBlocksAsync(Match, OnUnbindCTS.Token))
                ?? LoadedMatchNewsBlocks.Empty();
        }

        /// <summary>
        /// Used both before and after the match; OnAllStatisticTap is handed over so the block can
        /// switch to the Statistics tab.
        /// </summary>
        private async Task<TableTeamGroupItemVm> LoadTournamentBlockAsync()
        {
            return await GetWithConnectionExceptionHandling(
                () => _matchLiveBlockLoaderService.LoadTournamentBlockAsync(Match, OnAllStatisticTap, OnUnbindCTS.Token));
        }

        private async Task<CompositionTeamsSectionViewModel> GetStartTeamsBlockAsync()
        {
            return await GetWithConnectionExceptionHandling(() => _matchLiveBlockLoaderService.LoadStartTeamsBlockAsync(Match, OnUnbindCTS.Token));
        }

        private async Task<CompositionTeamsSectionViewModel> GetCurrentTeamsBlockAsync()
        {
            return await GetWithConnectionExceptionHandling(() => _matchLiveBlockLoaderService.LoadCurrentTeamsBlockAsync(Match, OnUnbindCTS.Token));
        }

        private async Task<LoadedTextBroadcastBlocks> GetTextBroadcastBlocksAsync()
        {
            return await GetWithConnectionExceptionHandling(()=> _matchLiveBlockLoaderService.LoadTextBroadcastBlocksAsync(Match, OnUnbindCTS.Token))
                ?? LoadedTextBroadcastBlocks.Empty();
        }

        /// <summary>
        /// Also receives OnAllStatisticTap as its callback; a failure yields null, and no
        /// statistics are inserted.
        /// </summary>
        private async Task<StatisticSectionViewModel> GetStatisticBlockAsync()
        {
            return await GetWithConnectionExceptionHandling(
                () => _matchLiveBlockLoaderService.LoadStatisticBlockAsync(Match, OnAllStatisticTap, OnUnbindCTS.Token));
        }

        /// <summary>
        /// News rows open in-app screens through NavigateNews. Event rows open the browser: VK
        /// events use their share link, and News events open only when Link is non-empty. Any other
        /// row or event type is ignored, and the browser call is not awaited.
        /// </summary>
        private void SelectionChanged(BaseViewModel model)
        {
            if (model is NewsItemViewModel newsItem)
            {
                NavigateNews(newsItem);
                return;
            }

            if (model is EventItemViewModel eventItem)
            {
                switch (eventItem.EventType)
                {
                    case EventType.VK:
                        Browser.OpenAsync(eventItem.SocialNetworkSection.ShareLink).ConfigureAwait(false);
                        break;
                    case EventType.News:
                        if (!string.IsNullOrEmpty(eventItem.Link))
                        {
                            Browser.OpenAsync(eventItem.Link).ConfigureAwait(false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Shared guard for all loaders. Connection failures go to OnConnectionException, and any
        /// other exception, an OperationCanceledException included, goes to OnException. In either
        /// case default is returned, which is null for these reference types, so the caller carries
        /// on. The specific catch must come first or the general one would take its exceptions.
        /// </summary>
        private async Task<T> GetWithConnectionExceptionHandling<T>(Func<Task<T>> getFunc)
        {
            try
            {
                return await getFunc.Invoke();
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            return default;
        }

        private void NavigateNews(NewsItemViewModel item)
        {
            switch (item.Model.Type)
            {
                case NewsType.News:
                    {
                        // Collects every News-type item currently in Items, the tapped one
                        // included, so the content pager can move between them; other news types
                        // are left out.
                        var aditionalNews = Items.Where(x => x is NewsItemViewModel && (x as NewsItemViewModel).Model.Type == NewsType.News)
                            .Select(x => (x as NewsItemViewModel).Model).ToList();

                        ShowViewModel<NewsContentsPagesViewModel>(new NewsContentPagesBundle(null, item.Model, aditionalNews));
                        break;
                    }
                // Gallery and Video both pass GalleryID in a PhotoNewsContentBundle and differ
                // only in the target screen.
                case NewsType.Gallery:
                    {
                        ShowViewModel<PhotoNewsContentViewModel>(new PhotoNewsContentBundle(item.Model.GalleryID, NavigationType.Push));
                        break;
                    }
                case NewsType.Video:
                    {
                        ShowViewModel<VideoNewsContentViewModel>(new PhotoNewsContentBundle(item.Model.GalleryID, NavigationType.Push));
                        break;
                    }
                // These types open WebUrl in the external browser and do nothing when it is empty;
                // types not listed here are ignored.
                case NewsType.Official:
                case NewsType.ClubManagerStatement:
                case NewsType.AcademyNews:
                    {
                        if (!item.Model.WebUrl.IsNullOrEmtpy())
                            Browser.OpenAsync(item.Model.WebUrl);
                        break;
                    }
            }
        }

        /// <summary>
        /// Asks the owner to show the Statistics tab.
        /// </summary>
        private void OnAllStatisticTap()
        {
            _changeTabAction?.Invoke(MatchTabType.Statistics);
        }

        /// <summary>
        /// Both strings embed the team names and the match date as two-digit day, month and year;
        /// AnalyticsClass is AnalyticsName without its leading segment.
        /// </summary>
        private void SetAnalyticsNameAndClass(API.Models.Match match)
        {
            AnalyticsName = $"Матч Центр \\ Матч Центр – LIVE \\ Детальный экран матча - {match.HomeTeam.Name} - {match.OnTheRoadTeam.Name}, {match.Date:dd.MM.yy}";
            AnalyticsClass = $"Матч Центр – LIVE \\ Детальный экран матча - {match.HomeTeam.Name} - {match.OnTheRoadTeam.Name}, {match.Date:dd.MM.yy}";
        }

        #endregion
    }
}
