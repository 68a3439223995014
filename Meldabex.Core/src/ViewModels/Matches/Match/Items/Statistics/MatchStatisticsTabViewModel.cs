/*
 * Fills the match Statistics tab. SetItems records analytics names and runs the base setup, then
 * awaits three loaders in turn: match statistics, team form and head-to-head history. Each loader
 * adds its section to a shared list only when the service returns usable data, and catches its own
 * errors, so one failed request drops just that section. A banner is appended for upcoming or live
 * matches, then the list replaces Items in one step and IsAvailableItems is re-raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Managers;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Statistics
{
    public class MatchStatisticsTabViewModel : BaseMatchTabViewModel<BaseViewModel>
    {
        #region Constants

        /// <summary>
        /// Upper bound on the previous meetings shown in the history section; the section's caption
        /// handles counts up to this value.
        /// </summary>
        private const int MaxHistoryMatches = 5;

        #endregion


        #region Fields

        private readonly IMatchesService _matchesService;

        #endregion


        #region Constructor

        public MatchStatisticsTabViewModel(IMatchesService matchesService) : base(MatchTabType.Statistics)
        {
            _matchesService = matchesService;
        }

        #endregion


        #region Overriden

        public override async Task SetItems(Meldabex.API.Models.Match match, bool isMatchCacheSameWithResponse = false)
        {
            SetAnalyticsNameAndClass(match);

            // Runs before the loaders, which all read the Match property rather than the match
            // argument.
            await base.SetItems(match, isMatchCacheSameWithResponse);

            var items = new List<BaseViewModel>();

            // The awaits run in sequence, so the sections appear in this order whichever request
            // would finish first.
            await SetStatisticAsync(items);
            await SetTeamFormAsync(items);
            await SetHistoryMatchesAsync(items);
            SetBanner(items);

            // Building a local list and replacing once means the view never shows a half-filled
            // tab.
            Items.ReplaceWith(items);

            await RaisePropertyChanged(nameof(IsAvailableItems));
        }

        #endregion


        #region Setup

        private void SetBanner(List<BaseViewModel> items)
        {
            AFBannerFrame afFrame = null;

            // Only upcoming and live matches get a banner, each at its own position; any other
            // status adds nothing.
            if (Match.Status == MatchStatus.Comming)
            {
                afFrame = new AFBannerFrame()
                {
                    Position = Meldabex.Core.Models.AFBannerPosition.MatchCenterStatisticsBeforeGame
                };
            }
            if (Match.Status == MatchStatus.HappeningNow)
            {
                afFrame = new AFBannerFrame()
                {
                    Position = Meldabex.Core.Models.AFBannerPosition.MatchCenterStatisticsInGame
                };
            }

            if (afFrame == null)
                return;

            items.Add(afFrame);
        }

        private async Task SetTeamFormAsync(List<BaseViewModel> items)
        {
            try
            {
                var statitstics = await _matchesService.LoadTeamsStatitstics(Match.Id, OnUnbindCTS.Token);

                if (statitstics.IsNullOrEmpty())
                    return;

                // The whole section is skipped if any team lacks a place (0) or has at most one
                // recent result, so either both rows show or neither does.
                if (statitstics.FirstOrDefault(item => item.Place == 0 || item.Stat.Count() <= 1) != null)
                    return;

                var teamFormItems = statitstics.Select(statitstics =>
                {
                    // Takes whichever side is flagged as ours (the away side when home is not) and
                    // compares its Id with the row's team.
                    var isOurTeam = (Match.HomeTeam.IsOurTeam ? Match.HomeTeam : Match.OnTheRoadTeam).Id == statitstics.TeamId;

                    // Any team id that is not the home team's falls back to the away logo.
                    var logo = Match.HomeTeam.Id == statitstics.TeamId
                        ? Match.HomeTeam.Logo
                        : Match.OnTheRoadTeam.Logo;

                    return new TeamFormItemViewModel(isOurTeam, logo, statitstics);

                }).ToArray();

                var formSectionViewModel = new TeamFormSectionViewModel(Match.TournamentName, teamFormItems);

                items.Add(formSectionViewModel);
            }
            catch (ConnectionBase.Exceptions.ConnectionException exception)
            {
                OnConnectionException(exception);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }
        }

        private async Task SetHistoryMatchesAsync(List<BaseViewModel> items)
        {
            try
            {
                var matchesHistory = await _matchesService.LoadMatchesHistory(Match.Id, OnUnbindCTS.Token);

                if (matchesHistory.IsNullOrEmpty())
                    return;

                // The opponent is the side that is not ours: the away team when home is ours,
                // otherwise home.
                var teamName = Match.HomeTeam.IsOurTeam ? Match.OnTheRoadTeam.Name : Match.HomeTeam.Name;

                var orderedMatches = matchesHistory.OrderBy(match => match.Date).ToList();

                // Year of the earliest meeting, because the list is sorted ascending by date.
                var settlementYear = orderedMatches.First().Date.ToString("yyyy");

                var allMatchesStatistics = GetAllMatchesStatistics(matchesHistory).ToArray();

                // Keeps the newest five in date order. With 8 matches, Skip(3) leaves the last
                // five; with 3 matches, Skip(-2) skips nothing, so all three remain.
                var previousMatches = orderedMatches.Skip(orderedMatches.Count - MaxHistoryMatches)
                    .Select(match => new PreviousMatchItemViewModel(match)).ToArray();

                var matchesSectionViewModel = new HistoryMatchesSectionViewModel(
                    teamName,
                    settlementYear,
                    allMatchesStatistics,
                    previousMatches);

                items.Add(matchesSectionViewModel);
            }
            catch (ConnectionBase.Exceptions.ConnectionException exception)
            {
                OnConnectionException(exception);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            AllMatchesStatisticItemViewModel[] GetAllMatchesStatistics(List<Meldabex.API.Models.Match> matches)
            {
                // Counts each outcome over all matches and turns it into a percentage; 10 matches
                // with 5 wins, 3 draws and 2 losses give 50, 30 and 20. Outcomes that never
                // happened get no item, and the items are sorted by descending StatType value.
                return GetStatistics(matches)
                    .GroupBy(type => type)
                    .Select(group => new AllMatchesStatisticItemViewModel(group.Count(), matches.Count, group.Key))
                    .OrderByDescending(item => item.StatType)
                    .ToArray();
            }

            IEnumerable<StatType> GetStatistics(List<Meldabex.API.Models.Match> matches)
            {
                foreach (var match in matches)
                {
                    // Goals are read from our side's point of view, so equal scores count as a
                    // draw whichever side was home.
                    var ourScores = match.HomeTeam.IsOurTeam ? match.Score.HomeTeam.Goals : match.Score.OnTheRoadTeam.Goals;
                    var opponentScores = match.HomeTeam.IsOurTeam ? match.Score.OnTheRoadTeam.Goals : match.Score.HomeTeam.Goals;

                    if (ourScores > opponentScores)
                        yield return StatType.Victory;
                    else if (ourScores < opponentScores)
                        yield return StatType.Losse;
                    else
                        yield return StatType.Draw;
                }
            }
		}
		
        private async Task SetStatisticAsync(List<BaseViewModel> items)
        {
            try
            {
                // No statistics request is made for upcoming matches.
                if (Match.Status == MatchStatus.Comming)
                    return;

                var statistics = await _matchesService.LoadMatchStatistics(Match.Id, OnUnbindCTS.Token);

                if (statistics.IsNullOrEmpty())
                    return;

                // Here the full-statistics action is disabled and given a no-op callback, so the
                // section only lists the groups.
                var statisticSection = new StatisticSectionViewModel(
                    statisticGroup: statistics.Select(ProduceStatisticItem).ToArray(),
                    openAllStatistic: () => { },
                    canShowFullStatistic: false);

                items.Add(statisticSection);
            }
            catch (ConnectionBase.Exceptions.ConnectionException exception)
            {
                OnConnectionException(exception);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            // Maps each statistics group to a view model holding its category name and one item
            // per parameter.
            StatisticGroupItemViewModel ProduceStatisticItem(StatsGroup statsGroup)
            {
                var parameters = statsGroup.Parameters
                    .Select(item => new StatisticItemViewModel(item))
                    .ToArray();

                return new StatisticGroupItemViewModel(statsGroup.CategoryName, parameters);
            }
        }

        private void SetAnalyticsNameAndClass(API.Models.Match match)
        {
            // Both strings combine a fixed screen path with the two team names and the match date
            // as dd.MM.yy; the name has one more leading path segment than the class.
            AnalyticsName = $"Матч Центр \\ Матч Центр – Статистика \\ Детальный экран матча - {match.HomeTeam.Name} - {match.OnTheRoadTeam.Name}, {match.Date:dd.MM.yy}";
            AnalyticsClass = $"Матч Центр – Статистика \\ Детальный экран матча - {match.HomeTeam.Name} - {match.OnTheRoadTeam.Name}, {match.Date:dd.MM.yy}";
        }

        #endregion
    }
}
