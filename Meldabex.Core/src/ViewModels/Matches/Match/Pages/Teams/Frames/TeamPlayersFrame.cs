/*
 * Player list of one team in a match. The constructor shows the team name in upper case and starts
 * with an empty Items. LoadPlayersAsync fetches the team's player groups for the match and swaps
 * in a new collection holding one TeamGroupItemVM per group. A null response keeps the previous
 * list. Connection errors and other errors go to the base class handlers.
 */
using System;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services;
using MvvmCross;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.Items;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.Frames
{
    public class TeamPlayersFrame : BasePageViewModel
    {
        #region Services
        protected string MatchId { get; }

        protected MatchTeam Team { get; }

        protected bool IsHomeTeam { get; }

        private ITeamsService _apiService;
        #endregion

        #region Properties
        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private MvxObservableCollection<TeamGroupItemVM> _items;
        public MvxObservableCollection<TeamGroupItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #endregion

        /// <summary>
        /// Resolved from the MvvmCross container on first use, then cached.
        /// </summary>
        public ITeamsService ApiService => _apiService ?? (_apiService = Mvx.Resolve<ITeamsService>());

        public TeamPlayersFrame(string matchId, MatchTeam team, bool isHomeTeam)
        {
            IsHomeTeam = isHomeTeam;
            Team = team;
            MatchId = matchId;
            // team.Name must not be null, or the constructor throws.
            Name = team.Name.ToUpperInvariant();
            Items = new MvxObservableCollection<TeamGroupItemVM>();
        }

        /// <summary>
        /// Groups are created with the default isDark of false.
        /// </summary>
        private TeamGroupItemVM SetupItem(TeamGroup playersGroup) => new TeamGroupItemVM(playersGroup);

        public async Task LoadPlayersAsync()
        {
            try
            {
                var players = await ApiService.LoadTeamPlayers(MatchId, Team.Id);
                if (players != null)
                {
                    // Filling a new collection and assigning it once raises a single Items
                    // property change instead of one notification per group.
                    var dataSource = new MvxObservableCollection<TeamGroupItemVM>();
                    players.ForEach(playersGroup => dataSource.Add(SetupItem(playersGroup)));

                    Items = dataSource;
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
    }
}
