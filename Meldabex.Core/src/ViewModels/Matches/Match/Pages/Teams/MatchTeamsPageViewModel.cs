/*
 * Shows the two teams' player lists and the best player of a match on one match page. The
 * constructor builds a TeamPlayersFrame for each side from the match model. Start then runs
 * LoadContent on a thread-pool task, which loads both rosters and the best-player info in parallel
 * while Loading is true. The best-player fields are filled only when the service returns a player
 * with a non-empty Id. Connection errors and other errors from that request go to the base class
 * handlers.
 */
using System;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using Meldabex.API.Services;
using Meldabex.Core.ViewModels.Matches.Match.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.Frames;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Teams
{
    public class MatchTeamsPageViewModel : BasePageViewModel, IMatchPageViewModel
    {
        IMvxCommand _voteCommand;

        bool _started;
        bool _voteVisible;
        bool _bestPlayerVisible;
        string _bestPlayerName;
        string _bestPlayerPhotoUrl;
        string _bestPlayerRating;
        string _bestPlayerNumber;
        bool _isOurTeamHomeMatch;
        string _bestPlayerRoleName;

        readonly ITeamsService _apiService;

        #region IMatchPageViewModel impl

        public IMvxCommand VoteCommand => _voteCommand ?? (_voteCommand = new MvxCommand(OnVoteExecute));

        public bool Started => _started;
        public API.Models.Match Model { get; private set; }
        public MatchPageType Type => MatchPageType.Teams;

        #endregion

        public TeamPlayersFrame HomeTeam { get; private set; }
        public TeamPlayersFrame OnTheRoadTeam { get; private set; }

        public bool VoteVisible {
            get => _voteVisible;
            set => SetProperty(ref _voteVisible, value);
        }

        public bool BestPlayerVisible
        {
            get => _bestPlayerVisible;
            set => SetProperty(ref _bestPlayerVisible, value);
        }

        public string BestPlayerName
        {
            get => _bestPlayerName;
            set => SetProperty(ref _bestPlayerName, value);
        }

        public string BestPlayerPhotoUrl
        {
            get => _bestPlayerPhotoUrl;
            set => SetProperty(ref _bestPlayerPhotoUrl, value);
        }

        public string BestPlayerRating
        {
            get => _bestPlayerRating;
            set => SetProperty(ref _bestPlayerRating, value);
        }

        public string BestPlayerNumber
        {
            get => _bestPlayerNumber;
            set => SetProperty(ref _bestPlayerNumber, value);
        }

        public bool IsOurTeamHomeMatch
        {
            get => _isOurTeamHomeMatch;
            set => SetProperty(ref _isOurTeamHomeMatch, value);
        }

        public string BestPlayerRoleName
        {
            get => _bestPlayerRoleName;
            set => SetProperty(ref _bestPlayerRoleName, value);
        }

        public MatchTeamsPageViewModel(ITeamsService apiService, Meldabex.API.Models.Match model)
        {
            _apiService = apiService;

            Model = model;
            IsOurTeamHomeMatch = model.IsOurTeamHomeMatch;
            // Both frames get the same match Id and differ only in the team they wrap and the
            // boolean flag.
            HomeTeam = new TeamPlayersFrame(Model.Id, Model.HomeTeam, true);
            OnTheRoadTeam = new TeamPlayersFrame(Model.Id, Model.OnTheRoadTeam, false);
        }

        async Task LoadContent()
        {
            Loading = true;
            // The three loads run concurrently, and Loading is cleared only after all three tasks
            // have completed.
            await Task.WhenAll(LoadHomeTeam(), LoadOnTheRoadTeam(), LoadBestPlayerInfo());
            Loading = false;
        }

        Task LoadHomeTeam() => HomeTeam.LoadPlayersAsync();
        Task LoadOnTheRoadTeam() => OnTheRoadTeam.LoadPlayersAsync();

        async Task LoadBestPlayerInfo()
        {
            try
            {
                // Only this request is wrapped in try/catch here; the two roster loads handle any
                // errors inside TeamPlayersFrame, if at all.
                var result = await _apiService.LoadBestPlayer(Model.Id);

                // Visibility is set before the fields. When the result is null or has no Id, the
                // card is hidden and the other best-player properties keep whatever values they
                // held before.
                BestPlayerVisible = result != null && !result.Id.IsNullOrEmpty();
                if (BestPlayerVisible)
                {
                    BestPlayerPhotoUrl = result.PhotoUrl;
                    // A null Number gives a null string rather than an empty one.
                    BestPlayerNumber = result.Number?.ToString();
                    BestPlayerName = result.FullName;
                    // This requires AverageUserRating to have a value; a null one throws, and the
                    // general catch passes that to OnException. With "#.#", 4.25 becomes "4.3",
                    // 4.0 becomes "4" and 0.5 becomes ".5", using the current culture's decimal
                    // separator.
                    BestPlayerRating = result.AverageUserRating.Value.ToString("#.#");
                    BestPlayerRoleName = result.RoleName;
                }
            }
            catch (ConnectionException cex) { OnConnectionException(cex); }
            catch (Exception ex) { OnException(ex); }
        }

        void OnVoteExecute()
        {
        }

        public override void Start()
        {
            base.Start();

            // Start returns at once, so Started is already true before any content has arrived.
            Task.Run(LoadContent);
            _started = true;
        }
    }
}
