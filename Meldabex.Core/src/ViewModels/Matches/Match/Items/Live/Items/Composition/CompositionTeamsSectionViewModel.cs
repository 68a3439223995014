/*
 * Builds the line-up display for one team, plus a small section that holds two such team tabs.
 * CompositionTeamTabItemViewModel takes a team and its player groups in SetData and splits the
 * players into main and spare collections, either by group name or by field position. It then lays
 * the players out on up to six field lines by looking up each Position in a fixed five-by-six
 * grid. CompositionTeamsSectionViewModel marks the tab at SelectedIndex as selected and clears the
 * other. PlayersFieldLineItemViewModel holds one field line's players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Resources;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition
{
    public class CompositionTeamsSectionViewModel : BaseItemViewModel
    {
        private int selectedIndex;

        public CompositionTeamsSectionViewModel(CompositionTeamTabItemViewModel homeTeam, CompositionTeamTabItemViewModel onTheRoad)
        {
            Items = new MvxObservableCollection<CompositionTeamTabItemViewModel>()
            {
                homeTeam,
                onTheRoad
            };
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                // The value is stored and announced on every set, even when it is unchanged; an
                // index outside 0..1 leaves both tabs unselected.
                selectedIndex = value;

                if (Items != null)
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        Items[i].IsSelected = selectedIndex == i;
                    }
                }

                RaisePropertyChanged(() => SelectedIndex);
            }
        }

        public MvxObservableCollection<CompositionTeamTabItemViewModel> Items { get; }
    }

    public class CompositionTeamTabItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Group names that mark the main line-up. IsMainGroup compares them with the lower-cased
        /// group name, so letter case in the response does not matter.
        /// </summary>
        private readonly string[] nameOfGroup = new[] { "основной состав", "starting" };
        private readonly string[] _unknownSchemeNames = new[] { "неизвестная" };
        private readonly bool _isGroupPlayersByPosition;
        /// <summary>
        /// Five rows by six columns of Position codes; the column index is the field line a player
        /// lands on. Column 0 holds -1 in four rows and 31 in the fifth, so it only collects
        /// players whose Position is 31 or -1.
        /// </summary>
        readonly int[][] positionsPlayers = new int[5][] { new int[] { -1, 12, 13, 14, 15, 16 }, new int[] { -1, 22, 23, 24, 25, 26 }, new int[] { 31, 32, 33, 34, 35, 36 }, new int[] { -1, 42, 43, 44, 45, 46 }, new int[] { -1, 52, 53, 54, 55, 56 } };
        const int MaxCountVerticalLinesPlaers = 6;

        const int MainGroupIndex = 0;
        const int SpareGroupIndex = 1;
        private Meldabex.API.Models.MatchStatus _matchStatus;
        private MatchTeam _team;
        private bool _isSelected;
        private MvxObservableCollection<PlayersFieldLineItemViewModel> mainPlayersField;
        private AFBannerFrame _playerBannerFrame;

        public ICommand SelectCommand { get; set; }

        /// <summary>
        /// Creates empty collections only; the team, logo and players arrive later through SetData.
        /// Because the readonly grouping flag is left false here, items made this way always split
        /// players by group name.
        /// </summary>
        public CompositionTeamTabItemViewModel(MatchStatus matchStatus)
        {
            MainPlayers = new MvxObservableCollection<TeamPlayerItemViewModel>();
            SparePlayers = new MvxObservableCollection<TeamPlayerItemViewModel>();

            MainPlayersField = new MvxObservableCollection<PlayersFieldLineItemViewModel>();

            _matchStatus = matchStatus;
        }

        public CompositionTeamTabItemViewModel(MatchStatus matchStatus, MatchTeam team, bool isHomeTeam, TeamGroup[] players, bool isGroupPlayersByPosition = false) : this(matchStatus)
        {
            _isGroupPlayersByPosition = isGroupPlayersByPosition;

            SetData(matchStatus, team, isHomeTeam, players);
        }

        public string PlacementOfPlayersOnField { get; set; }
        /// <summary>
        /// A name longer than 11 characters is replaced by the abbreviation when IsNullOrEmtpy is
        /// false for it. For example, a 14-character name with a 3-letter abbreviation shows the
        /// abbreviation. A null team gives null.
        /// </summary>
        public string Title => _team?.Name.Length > 11 && !_team.Abbreviation.IsNullOrEmtpy() ? _team.Abbreviation : _team?.Name;
        public bool IsOurTeam => _team?.IsOurTeam ?? false;
        public bool IsHomeTeam { get; private set; }

        public string LogoBase64 { get; private set; }

        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        public MvxObservableCollection<PlayersFieldLineItemViewModel> MainPlayersField { get => mainPlayersField; set => SetProperty(ref mainPlayersField, value); }
        public AFBannerFrame PlayerBannerFrame
        {
            get => _playerBannerFrame;
            set => SetProperty(ref _playerBannerFrame, value);
        }
        public MvxObservableCollection<TeamPlayerItemViewModel> MainPlayers { get; }
        public MvxObservableCollection<TeamPlayerItemViewModel> SparePlayers { get; }
        public string SparePlayersText { get; private set; }
        public bool IsAvailableSparePlayers => !string.IsNullOrEmpty(SparePlayersText);

        public void SetData(MatchStatus matchStatus, MatchTeam team, bool isHomeTeam, TeamGroup[] players)
        {
            _matchStatus = matchStatus;
            _team = team;
            IsHomeTeam = isHomeTeam;
            LogoBase64 = team.Logo;
            // The device service is resolved from the IoC container on every call. The banner
            // frame is created only for a match in progress on iPhone; otherwise any earlier frame
            // is kept.
            var platformType = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;
            if (_matchStatus == MatchStatus.InProgress && platformType == PlatformType.iPhone)
            {
                PlayerBannerFrame = new AFBannerFrame { Position = AFBannerPosition.MatchCenterСompositionInGame };
            }
            SetPlayers(players);
            // Title, IsOurTeam and LogoBase64 have no notifying setters, so their changes are
            // announced here, after the players are set.
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(IsOurTeam));
            RaisePropertyChanged(nameof(LogoBase64));
        }

        private void SetPlayers(TeamGroup[] groupPlayers)
        {
            // Takes the first group's GameScheme, or null when there are no groups; it is set
            // without a change notice.
            PlacementOfPlayersOnField = groupPlayers.FirstOrDefault()?.GameScheme;
            if (_isGroupPlayersByPosition)
            {
                SetPlayerGroupsByPosition(groupPlayers);
            }
            else
            {
                SetPlayerGroupsByGroup(groupPlayers);
            }

            SetPlayersField();
        }

        void SetPlayerGroupsByGroup(TeamGroup[] groupPlayers)
        {
            // Groups with null Players are skipped. Every other group counts as main when its name
            // matches nameOfGroup and as spare otherwise, and each call replaces the target
            // collection's contents.
            foreach (var groupPlayer in groupPlayers)
            {
                if (groupPlayer.Players != null)
                {
                    if (IsMainGroup(groupPlayer))
                    {
                        SetMainPlayers(groupPlayer.Players);
                    }
                    else
                    {
                        SetSparePlayers(groupPlayer.Players);
                    }
                }
            }
        }

        IEnumerable<TeamPlayerItemViewModel> ConvertPlayersToItemViewModels(IEnumerable<TeamPlayer> teamPlayers)
        {
            return teamPlayers.Select(player => new TeamPlayerItemViewModel(player, _team.Id));
        }

        bool IsMainGroup(TeamGroup groupPlayer)
        {
            return nameOfGroup.Contains(groupPlayer.GroupName.ToLowerInvariant());
        }

        void SetPlayerGroupsByPosition(TeamGroup[] groups)
        {
            // A player is main when its Position appears anywhere in positionsPlayers and spare
            // otherwise; each list keeps the response order.
            var mainPlayers = new List<TeamPlayer>(10);
            var sparePlayers = new List<TeamPlayer>(10);

            foreach (var player in GetAllGroupsPlayers(groups))
            {
                if (IsPlayerOnField(player))
                {
                    mainPlayers.Add(player);
                }
                else
                {
                    sparePlayers.Add(player);
                }
            }

            SetMainPlayers(mainPlayers);
            SetSparePlayers(sparePlayers);
        }

        /// <summary>
        /// Flattens the groups lazily and in order, so the caller's foreach makes a single pass
        /// over every player.
        /// </summary>
        IEnumerable<TeamPlayer> GetAllGroupsPlayers(TeamGroup[] groups)
        {
            foreach (var group in groups)
            {
                foreach (var player in group.Players)
                {
                    yield return player;
                }
            }
        }

        private void SetPlayersField()
        {
            PlayersFieldLineItemViewModel[] lines = new PlayersFieldLineItemViewModel[MaxCountVerticalLinesPlaers];

            for (global::System.Int32 valueIndex = 0; valueIndex < MaxCountVerticalLinesPlaers; valueIndex++)
            {
                lines[valueIndex] = new PlayersFieldLineItemViewModel();

                for (global::System.Int32 positionIndex = 0; positionIndex < 5; positionIndex++)
                {
                    foreach (var player in MainPlayers)
                    {
                        if (player.Position == positionsPlayers[positionIndex][valueIndex])
                        {
                            lines[valueIndex].Items.Add(player);
                        }
                    }
                    foreach (var player in SparePlayers)
                    {
                        if (player.Position == positionsPlayers[positionIndex][valueIndex])
                        {
                            lines[valueIndex].Items.Add(player);
                        }
                    }
                }
            }

            if (!IsHomeTeam)
            {
                // For the away team the order is flipped, so the line built from column 5 comes
                // first and the one from column 0 comes last.
                lines = lines.Reverse().ToArray();
            }

            // Empty lines are dropped before the contents are replaced, so the field shows between
            // zero and six lines.
            MainPlayersField.ReplaceWith(lines.Where(item => item.Items.Count > 0).ToArray());
        }

        bool IsPlayerOnField(TeamPlayer player)
        {
            // Any match counts, including the -1 entries, so a player with Position -1 is treated
            // as on the field.
            foreach (var playerPositions in positionsPlayers)
            {
                if (playerPositions.Contains(player.Position))
                {
                    return true;
                }
            }

            return false;
        }

        void SetMainPlayers(List<TeamPlayer> mainPlayers)
        {
            MainPlayers.SwitchTo(ConvertPlayersToItemViewModels(mainPlayers));
        }

        void SetSparePlayers(List<TeamPlayer> players)
        {
            SparePlayers.SwitchTo(ConvertPlayersToItemViewModels(players));
            // The text is rebuilt from the just-replaced spare items, joined with a comma and a
            // space. An empty list gives an empty string, which makes IsAvailableSparePlayers
            // false.
            SparePlayersText = string.Join(", ", SparePlayers.Select(player => player.Name));
        }
    }

    /// <summary>
    /// One field line: the players placed on one column of the grid, in row order.
    /// </summary>
    public class PlayersFieldLineItemViewModel : BaseItemViewModel
    {
        private MvxObservableCollection<TeamPlayerItemViewModel> items;

        public PlayersFieldLineItemViewModel()
        {
            Items = new MvxObservableCollection<TeamPlayerItemViewModel>();
        }

        public MvxObservableCollection<TeamPlayerItemViewModel> Items { get => items; set => SetProperty(ref items, value); }
    }

    /// <summary>
    /// Adds no members, and both constructors forward to the base class. The composition tab uses
    /// this type for its away-team item.
    /// </summary>
    public class CompositionTeamTabItemViewModel2 : CompositionTeamTabItemViewModel
    {
        public CompositionTeamTabItemViewModel2(MatchStatus matchStatus) : base(matchStatus) { }

        public CompositionTeamTabItemViewModel2(MatchStatus matchStatus, MatchTeam team, bool isHomeTeam, TeamGroup[] players) : base(matchStatus, team, isHomeTeam, players) { }
    }
}
