/*
 * Base view model for one closest-match card, which holds match data in bindable properties that
 * the view reads. A caller first passes a Match to SetMatchModel. That call fills the status, the
 * two team frames, the score, the tournament fields and the long-names flag. SetMatchTime later
 * stores live timing and raises a change for the time text. Subclasses choose the card size and
 * format the date and time strings. They can react to size changes by overriding OnSizeChanged.
 */
using MvvmCross.Commands;
using System;
using Meldabex.API.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Web;
using Xamarin.Essentials;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Main.Items.ClosestMatch
{
    /// <summary>
    /// Subclasses must supply the required size and the date and time text. They get the navigation
    /// and session services through protected properties.
    /// </summary>
    public abstract class BaseClosestMatchItemVm : BaseItemViewModel
    {
        private Match _matchModel;
        private MatchTime _matchTimeModel;
        private MatchStatus _status;
        private TeamFrame _homeTeam;
        private TeamFrame _onTheRoadTeam;
        private bool _hasLongNames;
        private ScoreFrame _score;
        private TourStyle _tourStyle;
        private string _tournamentName;
        private string _tournamentStage;
        private ClosestMatchSize _closestMatchSize;

        public abstract ClosestMatchSize GetRequiredSize();

        public BaseClosestMatchItemVm(IDeeplinkNavigationVmService deeplinkNavigationVmService,
            ISessionService sessionService)
        {
            DeeplinkNavigationVmService = deeplinkNavigationVmService;
            SessionService = sessionService;
        }

        protected IDeeplinkNavigationVmService DeeplinkNavigationVmService { get; }

        protected ISessionService SessionService { get; }

        public Match MatchModel
        {
            get => _matchModel;
            private set
            {
                // The date decides IsToday, so bindings are told to re-read it whenever a
                // different match is set.
                if (!SetProperty(ref _matchModel, value)) return;
                RaisePropertyChanged(() => IsToday);
            }
        }

        public MatchTime MatchTimeModel
        {
            get => _matchTimeModel;
            protected set => SetProperty(ref _matchTimeModel, value);
        }

        public MatchStatus Status
        {
            get => _status;
            private set => SetProperty(ref _status, value);
        }

        public TeamFrame HomeTeam
        {
            get => _homeTeam;
            private set => SetProperty(ref _homeTeam, value);
        }

        public TeamFrame OnTheRoadTeam
        {
            get => _onTheRoadTeam;
            private set => SetProperty(ref _onTheRoadTeam, value);
        }

        public bool HasLongNames
        {
            get => _hasLongNames;
            private set => SetProperty(ref _hasLongNames, value);
        }

        /// <summary>
        /// This has no backing field, so it changes only when a change for its name is raised, as
        /// SetMatchTime does.
        /// </summary>
        public string MatchDateString => GetMatchDateString();
        protected abstract string GetMatchDateString();
        
        public string MatchTimeString => GetMatchTimeString();
        protected abstract string GetMatchTimeString();

        public ScoreFrame Score
        {
            get => _score;
            private set => SetProperty(ref _score, value);
        }

        public TourStyle TourStyle
        {
            get => _tourStyle;
            protected set => SetProperty(ref _tourStyle, value);
        }

        public string TournamentName
        {
            get => _tournamentName;
            private set => SetProperty(ref _tournamentName, value);
        }

        public string TournamentStage
        {
            get => _tournamentStage;
            private set => SetProperty(ref _tournamentStage, value);
        }

        /// <summary>
        /// This reads MatchModel directly, so SetMatchModel must have run first. It compares
        /// calendar days in local time only.
        /// </summary>
        public bool IsToday => MatchModel.Date.Date == DateTime.Now.Date;

        public ClosestMatchSize ClosestMatchSize
        {
            get => _closestMatchSize;
            set
            {
                SetProperty(ref _closestMatchSize, value);
                // OnSizeChanged runs on every assignment, because the result of SetProperty is
                // ignored here. Setting the same size twice calls it twice.
                OnSizeChanged(value);
            }
        }

        protected virtual void OnSizeChanged(ClosestMatchSize closestMatchSize)
        {
        }

        public virtual void SetMatchModel(Match matchModel)
        {
            // MatchModel is assigned first so the IsToday notification fires before the derived
            // fields change. This call does not touch MatchTimeModel.
            MatchModel = matchModel;
            Status = matchModel.Status;
            HomeTeam = new TeamFrame(matchModel.HomeTeam);
            OnTheRoadTeam = new TeamFrame(matchModel.OnTheRoadTeam);
            Score = new ScoreFrame(matchModel.Score, matchModel.Status);
            TournamentName = matchModel.TournamentName;
            // The team frames above must exist before this line reads their names. With 9 + 7 = 16
            // characters the flag is false, and with 17 or more it is true.
            HasLongNames = HomeTeam.Name.Length + OnTheRoadTeam.Name.Length > 16;
            TournamentStage = matchModel.Tour;
            TourStyle = matchModel.TourStyle;
        }

        public void SetMatchTime(MatchTime matchTime)
        {
            MatchTimeModel = matchTime;
            // The time text depends on the new MatchTimeModel, and nothing else notifies that
            // binding.
            RaisePropertyChanged("MatchTimeString");
        }

        /// <summary>
        /// With no live timing, the stored status is used, falling back to NotStarted when the
        /// model is null. Otherwise the status comes from the time type.
        /// </summary>
        private MatchStatus ActualStatus(Match model, MatchTime matchTime)
        {
            if (matchTime == null)
            {
                return model?.Status ?? MatchStatus.NotStarted;
            }

            return CurrentMatchStatus(matchTime);
        }

        private MatchStatus CurrentMatchStatus(MatchTime matchTime)
        {
            // Unknown means not started and Ended means finished. Every other time type counts as
            // in progress.
            switch (matchTime.TimeType)
            {
                case TimeType.Unknown:
                    return MatchStatus.NotStarted;
                case TimeType.Ended:
                    return MatchStatus.Finished;
                default:
                    return MatchStatus.InProgress;
            }
        }
    }
}
