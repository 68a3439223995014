/*
 * Builds the view models for a match's live tab, one block per call: news, tournament table,
 * starting and current line-ups, text broadcast and statistics. Each public loader fetches raw
 * data from one of the injected API services. It returns an empty result or null when there is
 * nothing to show, and otherwise maps the data into item view models. News and broadcast events
 * are split by ActionStatus into separate lists, and news for a planned match gets banner frames
 * placed between items. The loaders share no mutable state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.News;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Core.ViewModels.Main.Frames.Tables;

namespace Meldabex.Core.Services.Implementation
{
    public class MatchLiveBlockLoaderService : IMatchLiveBlockLoaderService
    {
        private const int NEWS_COUNT = 3;

        private readonly IMatchesService _matchesService;
        private readonly IMvxNavigationService _navigationService;
        private readonly INewsService _newsService;
        private readonly ITvService _tvService;
        private readonly ITablesService _tablesService;
        private readonly ITeamsService _teamsService;

        public MatchLiveBlockLoaderService(
            IMatchesService matchesService,
            IMvxNavigationService navigationService,
            INewsService newsService,
            ITvService tvService,
            ITablesService tablesService,
            ITeamsService teamsService)
        {
            _matchesService = matchesService;
            _navigationService = navigationService;
            _newsService = newsService;
            _tvService = tvService;
            _tablesService = tablesService;
            _teamsService = teamsService;
        }

        public async Task<LoadedMatchNewsBlocks> LoadNewsBlocksAsync(Match match, CancellationToken token)
        {
            var matchNews = await _newsService.LoadNewsInCategory(null, 0, null, token, match.Id);
            if (matchNews.IsNullOrEmpty())
                return LoadedMatchNewsBlocks.Empty();

            // Splits news into two groups keyed by whether the item is AfterGame news. The false
            // group (any other status) feeds MainMatchNewsBlocks and the true group feeds
            // AfterMatchNewsBlocks. ToArray keeps the grouping from being rerun for each WhereKey
            // call.
            var groupedNews = matchNews.GroupBy(item => item.ActionStatus == ActionStatus.AfterGame).ToArray();

            return new LoadedMatchNewsBlocks
            {
                MainMatchNewsBlocks = SelectNewsItemViewModels(match.Status, groupedNews.WhereKey(key => !key)),
                AfterMatchNewsBlocks = SelectNewsItemViewModels(match.Status, groupedNews.WhereKey(key => key))
            };
        }

        public async Task<TableTeamGroupItemVm> LoadTournamentBlockAsync(Match match, Action onAllStatisticTap, CancellationToken token)
        {
            // teamId is whichever side IsOurTeamHomeMatch marks as ours and is used to load
            // tournaments; oposingTeamId is the other side and goes to TablesFrameVM.
            var teamId = match.IsOurTeamHomeMatch ? match.HomeTeam.Id : match.OnTheRoadTeam.Id;
            var oposingTeamId = match.IsOurTeamHomeMatch ? match.OnTheRoadTeam.Id : match.HomeTeam.Id;
            var tournaments = await _tablesService.LoadTournaments(teamId, match.SeasonId, token);
            // Keeps only the tournament this match belongs to; if our team has no such tournament
            // in this season, the block is left out by returning null.
            tournaments = tournaments.Where(x => x.Id == match.TournamentId).ToList();
            if (!tournaments.Any())
                return null;
            var tablesVm = new TablesFrameVM(_navigationService, oposingTeamId);
            await tablesVm.SetModel(tournaments, teamId, match.SeasonId, match.TournamentId);
            // SetModel must finish before SelectedItem is read; if the nested selected item is not
            // a TableTeamGroupItemVm, no tournament block is shown.
            if (!(tablesVm.SelectedItem.SelectedItem is TableTeamGroupItemVm tableTeamGroup))
                return null;

            // The caller's tap handler is wrapped in a command on the returned group, so its
            // all-statistics action runs the caller's code.
            tableTeamGroup.AllStatisticsCommand = new MvxCommand(onAllStatisticTap);
            return tableTeamGroup;
        }

        /// <summary>
        /// The starting line-up passes false for grouping players by position, while
        /// LoadCurrentTeamsBlockAsync passes true to the same loader.
        /// </summary>
        public async Task<CompositionTeamsSectionViewModel> LoadStartTeamsBlockAsync(Match match, CancellationToken token) =>
            await LoadTeamsBlockAsync(match, false);

        public async Task<CompositionTeamsSectionViewModel> LoadCurrentTeamsBlockAsync(Match match, CancellationToken token) =>
            await LoadTeamsBlockAsync(match, true);

        public async Task<LoadedTextBroadcastBlocks> LoadTextBroadcastBlocksAsync(Match match, CancellationToken token)
        {
            var eventsEntities = await _matchesService.LoadMatchCenterEvents(match.Id, token);
            if (eventsEntities.IsNullOrEmpty())
                return LoadedTextBroadcastBlocks.Empty();

            // Events are grouped by their ActionStatus, and each of the three lists takes the
            // group with the matching key, so a status with no events gives an empty list.
            var matchesByStatus = eventsEntities.GroupBy(item => item.ActionStatus).ToArray();

            return new LoadedTextBroadcastBlocks
            {
                BeforeTextBroadcastBlocks = ConvertToEventItemViewModels(match, matchesByStatus.WhereKey(key => key == ActionStatus.BeforeGame)),
                InGameTextBroadcastBlocks = ConvertToEventItemViewModels(match, matchesByStatus.WhereKey(key => key == ActionStatus.InGame)),
                AfterTextBroadcastBlocks = ConvertToEventItemViewModels(match, matchesByStatus.WhereKey(key => key == ActionStatus.AfterGame))
            };
        }

        /// <summary>
        /// Each event view model gets the match's IsOurTeamHomeMatch flag with its entity; the
        /// Select is lazy, so the view models are created when the block is enumerated.
        /// </summary>
        private static IEnumerable<EventItemViewModel> ConvertToEventItemViewModels(Match match, IEnumerable<MatchEvent> eventsEntities) =>
            eventsEntities.Select(entity => new EventItemViewModel(entity, match.IsOurTeamHomeMatch));

        public async Task<StatisticSectionViewModel> LoadStatisticBlockAsync(
            Match match,
            Action onAllStatisticTap,
            CancellationToken token)
        {
            var matchStatisticsStat = await _matchesService.LoadMatchStatistics(match.Id, token);
            if (matchStatisticsStat.IsNullOrEmpty())
                return null;

            // Only the first statistics category is used, and the section is given a single group
            // built from that category's parameters.
            var statsGroup = matchStatisticsStat.First();

            var groupTitle = statsGroup?.CategoryName;
            var matchStatistics = statsGroup.Parameters.Select(item => new StatisticItemViewModel(item)).ToArray();

            var group = new StatisticGroupItemViewModel(groupTitle, matchStatistics);

            return new StatisticSectionViewModel(new[] { group }, onAllStatisticTap, true);
        }

        private IEnumerable<BaseViewModel> SelectNewsItemViewModels(
            MatchStatus status,
            IEnumerable<News> news)
        {
            // Items are ordered newest first by the view model's Date.
            var newsItems = news.Select(item => new NewsItemViewModel(item)).OrderByDescending(x => x.Date);

            // Only a Planned match gets banners between news; any other status returns the sorted
            // list as it is.
            return status == MatchStatus.Planned ? FillNewsWithBanners(newsItems) : newsItems;
        }

        /// <summary>
        /// Lazily inserts an AFBannerFrame after every second news item and adds one after a lone
        /// item. For example, 3 items give n1, n2, banner, n3; 1 item gives n1, banner; 0 items
        /// give nothing.
        /// </summary>
        private IEnumerable<BaseViewModel> FillNewsWithBanners(IEnumerable<BaseViewModel> newsItems)
        {
            int newsCounter = 0;
            foreach (var vm in newsItems)
            {
                yield return vm;
                if (++newsCounter % 2 == 0)
                {
                    yield return new AFBannerFrame
                    {
                        Position = AFBannerPosition.MatchCenterLiveBeforeGame
                    };
                }
            }

            // A single item never reaches the modulo branch, so this adds its banner; Count()
            // enumerates newsItems a second time.
            if (newsItems.Count() == 1)
            {
                yield return new AFBannerFrame
                {
                    Position = AFBannerPosition.MatchCenterLiveBeforeGame
                };
            }
        }

        private async Task<CompositionTeamsSectionViewModel> LoadTeamsBlockAsync(Match match, bool isGroupPlayersByPosition)
        {
            var homeTeamGroup = await _teamsService.LoadTeamPlayers(match.Id, match.HomeTeam.Id, TeamCacheDuration.FiveMinutes);
            var awayTeamGroup = await _teamsService.LoadTeamPlayers(match.Id, match.OnTheRoadTeam.Id, TeamCacheDuration.FiveMinutes);

            // If any position group of either team has no players, the whole block returns null
            // instead of showing a partial line-up.
            if (homeTeamGroup.Any(group => group.Players.IsNullOrEmpty())
                || awayTeamGroup.Any(group => group.Players.IsNullOrEmpty()))
                return null;

            var vm = new CompositionTeamsSectionViewModel(
               new CompositionTeamTabItemViewModel(match.Status, match.HomeTeam, true, homeTeamGroup?.ToArray(), isGroupPlayersByPosition) { IsSelected = match.HomeTeam.IsOurTeam },
               new CompositionTeamTabItemViewModel(match.Status, match.OnTheRoadTeam, false, awayTeamGroup?.ToArray(), isGroupPlayersByPosition) { IsSelected = match.OnTheRoadTeam.IsOurTeam });

            // Opens on our team's tab: index 0 is the home tab and 1 the away tab, in the order
            // they are passed above, and IsSelected mirrors the same choice.
            vm.SelectedIndex = match.HomeTeam.IsOurTeam ? 0 : 1;

            return vm;
        }
    }
}
