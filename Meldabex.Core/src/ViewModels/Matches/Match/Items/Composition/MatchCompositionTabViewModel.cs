/*
 * Shows the line-ups of both teams of a match as two selectable tabs. SetItems records the
 * analytics names, stores the match through the base class and then loads both teams' player
 * groups from ITeamsService. The first load goes straight to the service; later loads use the
 * cache check and stop early when nothing changed. InitContent builds the two tab items once and
 * gives them new data on each load. SelectedIndex keeps the items' IsSelected flags and
 * PlacementOfPlayers in step with the chosen tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using MvvmCross.Commands;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using ConnectionBase.Exceptions;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Composition
{
    public class MatchCompositionTabViewModel : BaseMatchTabViewModel<CompositionTeamTabItemViewModel>
    {
        private readonly ITeamsService _teamsService;

        public MatchCompositionTabViewModel(ITeamsService teamsService) : base(MatchTabType.Composition)
        {
            _teamsService = teamsService;
        }

        #region Fields

        private bool _isInitialized;
        private int selectedIndex;

        #endregion

        #region Properties

        public bool IsInitialized { get => _isInitialized; set => SetProperty(ref _isInitialized, value); }
        /// <summary>
        /// Marks only the item at the new index as selected before storing the index. SetProperty
        /// runs the callback, and so raises PlacementOfPlayers, only when the index actually
        /// changes.
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set 
            {
                if (Items != null)
                {
                    for (int i = 0;  i < Items.Count; i++)
                    {
                        Items[i].IsSelected = value == i;
                    }
                }

                SetProperty(ref selectedIndex, value, () => RaisePropertyChanged(() => PlacementOfPlayers));
            }
        }
        /// <summary>
        /// Reads the game scheme that the selected tab item took from its first player group.
        /// </summary>
        public string PlacementOfPlayers => Items[selectedIndex].PlacementOfPlayersOnField;

        #endregion
       
        public override async Task SetItems(Meldabex.API.Models.Match match, bool isMatchCacheSameWithResponse = false)
        {
            try
            {
                // This uses the match argument, so it runs before base.SetItems stores Match.
                SetAnalyticsNameAndClass(match);
                await base.SetItems(match, isMatchCacheSameWithResponse);
                await SetTeamsAsync(isMatchCacheSameWithResponse);
                // SetTeamsAsync handles its own failures, so this line runs even after a failed
                // load, and later calls then take the cache-checked path.
                IsInitialized = true;
            }
            finally
            {
                // This sits in finally so the view re-evaluates IsAvailableItems even when
                // SetItems throws.
                await RaisePropertyChanged(() => IsAvailableItems);
            }
        }

        private async Task SetTeamsAsync(bool isMatchCacheSameWithResponse)
        {
            try
            {
                List<TeamGroup> onTheRoadTeamGroup;

                // IsInitialized is still false on the first SetItems call, so the first load skips
                // the cache comparison.
                if (!IsInitialized)
                {
                    var homeTeamGroup = await _teamsService.LoadTeamPlayers(Match.Id, Match.HomeTeam.Id);
                    onTheRoadTeamGroup = await _teamsService.LoadTeamPlayers(Match.Id, Match.OnTheRoadTeam.Id);
                    InitContent(homeTeamGroup, onTheRoadTeamGroup);
                }
                else
                {
                    var cachedHomeTeamGroup = await _teamsService.LoadTeamPlayersWithCacheCheck(Match.Id, Match.HomeTeam.Id, TeamCacheDuration.Long);
                    var cachedOnTheRoadTeamGroup = await _teamsService.LoadTeamPlayersWithCacheCheck(Match.Id, Match.OnTheRoadTeam.Id, TeamCacheDuration.Long);
                    // Skips the rebuild only when the caller reports the match unchanged and both
                    // team responses equal their caches. For example, an unchanged match with a
                    // changed away line-up still rebuilds both tabs.
                    if (isMatchCacheSameWithResponse && cachedHomeTeamGroup.IsCacheSameWithResponse && cachedOnTheRoadTeamGroup.IsCacheSameWithResponse)
                        return;
                    var homeTeamGroup = cachedHomeTeamGroup.Model;
                    onTheRoadTeamGroup = cachedOnTheRoadTeamGroup.Model;
                    InitContent(homeTeamGroup, onTheRoadTeamGroup);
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

        private void InitContent(List<TeamGroup> homeTeamGroup, List<TeamGroup> onTheRoadTeamGroup)
        {
            // If any group of either team fails the IsNullOrEmpty check on its players, the whole
            // update is dropped and the current items stay as they were.
            if (homeTeamGroup.Any(group => group.Players.IsNullOrEmpty()) ||
                onTheRoadTeamGroup.Any(group => group.Players.IsNullOrEmpty()))
            {
                return;
            }

            var hasToSelectIndex = false;
            // Items are created only once. Index 0 is always the home team and index 1 the away
            // team, and each SelectCommand selects its own index.
            if (Items.Count == 0)
            {
                Items.Add(new CompositionTeamTabItemViewModel(Match.Status)
                {
                    SelectCommand = new MvxCommand(() => SelectedIndex = 0)
                });

                Items.Add(new CompositionTeamTabItemViewModel2(Match.Status)
                {
                    SelectCommand = new MvxCommand(() => SelectedIndex = 1)
                });

                hasToSelectIndex = true;
            }

            Items[0].SetData(Match.Status, Match.HomeTeam, true, homeTeamGroup.ToArray());
            Items[1].SetData(Match.Status, Match.OnTheRoadTeam, false, onTheRoadTeamGroup.ToArray());

            if (hasToSelectIndex)
            {
                // Runs only when the items are first created. It selects the home tab when the
                // home team is ours and the away tab otherwise; for example, IsOurTeam false on
                // the home team gives index 1.
                SelectedIndex = Match.HomeTeam.IsOurTeam ? 0 : 1;
            }
        }

        private void SetAnalyticsNameAndClass(Meldabex.API.Models.Match match)
        {
            AnalyticsName = String.Format("Матч Центр \\ Матч Центр - Cоставы \\ Детальный экран матча - {0} - {1}, {2:dd.MM.yy}", match.HomeTeam.Name, match.OnTheRoadTeam.Name, match.Date);
            AnalyticsClass = String.Format("Матч Центр - Cоставы \\ Детальный экран матча - {0} - {1}, {2:dd.MM.yy}", match.HomeTeam.Name, match.OnTheRoadTeam.Name, match.Date);
        }
    }
}
