/*
 * Runs a popup for a live match. On Start it loads the match and its events in parallel and fills
 * the bound team, score, broadcast and last-event fields. A timer reloads these fields every 30
 * seconds from construction until Unbind. Initial loads show the loading indicator and close the
 * popup on an error or a missing match; timer reloads do neither, so the old values stay on
 * screen. Each load replaces the shared cancellation token source.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Matches.Match;

namespace Meldabex.Core.ViewModels.CurrentMatch
{
    [Deeplink("current_match")]
    public class CurrentMatchViewModel : BasePageViewModel
    {
        /// <summary>
        /// Set from the bundle and used by both the match request and the events request.
        /// </summary>
        private string _matchId;
        /// <summary>
        /// Read by the timer callback together with _loadingEvents, so a tick is skipped while a
        /// reload or an events request is running.
        /// </summary>
        private bool _reloading;
        private bool _loadingEvents;
        private Timer _refreshTimer;
        /// <summary>
        /// The last loaded match. It is kept after a reload finds no match, and it is read by the
        /// broadcast and details commands.
        /// </summary>
        private Match _matchModel;
        private IMvxCommand _closeCommand;
        private IMvxCommand _broadcastCommand;
        private IMvxCommand _showDetailsCommand;

        public IMvxCommand CloseCommand =>
            _closeCommand ??
            (_closeCommand = new MvxCommand(OnCloseCommandExecute));

        public IMvxCommand BroadcastCommand =>
            _broadcastCommand ??
                (_broadcastCommand = new MvxCommand(() =>
            {
                // The popup closes first in every case; the match page opens only when a broadcast
                // URL was found and a match has loaded.
                Close(this);
                if (BroadcastAvailable && _matchModel != null)
                    ShowViewModel<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, _matchModel.Id));
            }));

        public IMvxCommand ShowDetailsCommand =>
            _showDetailsCommand ??
            (_showDetailsCommand = new MvxCommand(() =>
            {
                // Without a loaded match the command does nothing, not even close the popup.
                if (_matchModel != null)
                {
                    Close(this);
                    ShowViewModel<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, _matchModel.Id));
                }
                    
            }));

        private bool _hasEvent;

        public bool HasEvent
        {
            get { return _hasEvent; }
            set { SetProperty(ref _hasEvent, value); }
        }

        private string _homeTeamScore;
        private string _onTheRoadTeamScore;

        public string HomeTeamScore
        {
            get => _homeTeamScore;
            // Raises a change notification on every set, even when the value is the same, unlike
            // the SetProperty-based properties.
            set
            {
                _homeTeamScore = value;
                RaisePropertyChanged(() => HomeTeamScore);
            }
        }

        public string OnTheRoadTeamScore
        {
            get => _onTheRoadTeamScore;
            set
            {
                _onTheRoadTeamScore = value;
                RaisePropertyChanged(() => OnTheRoadTeamScore);
            }
        }

        private string _HomeLogoBase64;

        public string HomeLogoBase64
        {
            get { return _HomeLogoBase64; }
            set { SetProperty(ref _HomeLogoBase64, value); }
        }

        private string _homeName;

        public string HomeName
        {
            get { return _homeName; }
            set { SetProperty(ref _homeName, value); }
        }

        private string _homeLocation;

        public string HomeLocation
        {
            get { return _homeLocation; }
            set { SetProperty(ref _homeLocation, value); }
        }

        private string _onRoadLogoBase64;

        public string OnRoadLogoBase64
        {
            get { return _onRoadLogoBase64; }
            set { SetProperty(ref _onRoadLogoBase64, value); }
        }

        private string _onRoadName;

        public string OnRoadName
        {
            get { return _onRoadName; }
            set { SetProperty(ref _onRoadName, value); }
        }

        private string _onRoadLocation;

        public string OnRoadLocation
        {
            get { return _onRoadLocation; }
            set { SetProperty(ref _onRoadLocation, value); }
        }

        private string _eventIconBase64;

        public string EventIconBase64
        {
            get { return _eventIconBase64; }
            set { SetProperty(ref _eventIconBase64, value); }
        }

        private string _eventText;

        public string EventText
        {
            get { return _eventText; }
            set { SetProperty(ref _eventText, value); }
        }

        private string _eventTime;

        public string EventTime
        {
            get => _eventTime;
            set { SetProperty(ref _eventTime, value); }
        }

        private string _eventTimeMinute;

        public string EventTimeMinute
        {
            get => _eventTimeMinute;
            set { SetProperty(ref _eventTimeMinute, value); }
        }

        private string _eventAdditionalTime;

        public string EventAdditionalTime
        {
            get => _eventAdditionalTime;
            set { SetProperty(ref _eventAdditionalTime, value); }
        }

        private bool _broadcastAvailable;

        public bool BroadcastAvailable
        {
            get { return _broadcastAvailable; }
            set { SetProperty(ref _broadcastAvailable, value); }
        }

        private string _broadcastButtonTitle;

        public string BroadcastButtonTitle
        {
            get { return _broadcastButtonTitle; }
            set { SetProperty(ref _broadcastButtonTitle, value); }
        }

        private IMatchesService _apiService;

        /// <summary>
        /// Resolved lazily from the container on first access.
        /// </summary>
        public IMatchesService ApiService => _apiService ??
                                             (_apiService = Mvx.Resolve<IMatchesService>());

        public CurrentMatchViewModel()
        {
            AnalyticsName = "Поп-ап текущего матча";
            // The first tick comes 30,000 ms after construction, then every 30,000 ms; callbacks
            // run on thread-pool threads.
            _refreshTimer = new Timer(HandleTimerCallback, null, 30_000, 30_000);
        }

        private void HandleTimerCallback(object state)
        {
            // A tick is skipped while the initial load, a previous reload or an events request is
            // still running, so a new reload is not normally started on top of one in progress.
            if (!Loading && !_reloading && !_loadingEvents)
            {
                Task.Run(async () =>
                {
                    _reloading = true;
                    await LoadContent(true);
                    _reloading = false;
                });
            }
        }

        private void InitFromBundle(CurrentMatchBundle bundle)
        {
            // Without a navigation type the popup is presented modally.
            VmNavigationType = bundle.NavigationType == NavigationType.None
                ? NavigationType.PresentModal
                : bundle.NavigationType;

            _matchId = bundle.Id;
        }

        private async Task LoadContent(bool reload = false)
        {
            if (!reload)
            {
                Loading = true;
            }
            try
            {
                // Cancels any request still using the old token before a new source is made.
                // GetLastEvent starts after this point, so both requests use the new token.
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }
                OnUnbindCTS = new CancellationTokenSource();

                var matchTask = ApiService.LoadMatchInfo(_matchId, OnUnbindCTS.Token);
                var lastEventTask = GetLastEvent();

                await Task.WhenAll(matchTask, lastEventTask);

                // Both tasks have completed after WhenAll, so reading Result does not block.
                _matchModel = matchTask.Result;

                if (_matchModel != null)
                {
                    // A null score, a null team score or a null goal count shows a dash instead of
                    // a number.
                    HomeTeamScore = _matchModel.Score?.HomeTeam?.Goals?.ToString() ?? "–";
                    OnTheRoadTeamScore = _matchModel.Score?.OnTheRoadTeam?.Goals?.ToString() ?? "–";

                    HomeLogoBase64 = _matchModel.HomeTeam.Logo;
                    HomeName = _matchModel.HomeTeam.Name.ToUpperInvariant();
                    HomeLocation = $"{_matchModel.HomeTeam.City}, {_matchModel.HomeTeam.Country}";

                    OnRoadLogoBase64 = _matchModel.OnTheRoadTeam.Logo;
                    OnRoadName = _matchModel.OnTheRoadTeam.Name.ToUpperInvariant();
                    OnRoadLocation = $"{_matchModel.OnTheRoadTeam.City}, {_matchModel.OnTheRoadTeam.Country}";

                    // The same flag gates BroadcastCommand and picks the button label, either go
                    // to broadcast or close.
                    BroadcastAvailable = !_matchModel.VideoBroadcastUrl.IsNullOrEmpty();
                    BroadcastButtonTitle = BroadcastAvailable
                        ? Resources.Matches.MatchesResources.GoToBroadcast
                        : Resources.Matches.MatchesResources.Close;

                    if (lastEventTask.Result != null)
                    {
                        var lastEvent = lastEventTask.Result;

                        HasEvent = true;
                        // Example: Minute 45 with AdditionalMinute 2 gives "45 + 2'", and Minute
                        // 30 with AdditionalMinute 0 gives "30'". The minute alone is also stored
                        // in EventTimeMinute, and the suffix alone in EventAdditionalTime.
                        EventTime = $"{lastEvent.Minute}{(lastEvent.AdditionalMinute > 0 ? $" + {lastEvent.AdditionalMinute}'" : "\'")}";

                        EventIconBase64 = lastEvent.Icon;
                        EventText = lastEvent.Text;
                        EventTimeMinute = lastEvent.Minute.ToString();
                        EventAdditionalTime = lastEvent.AdditionalMinute > 0 ? $" + {lastEvent.AdditionalMinute}'" : "\'";
                    }
                    else
                    {
                        // Hides the event block when there are no events or the events request
                        // failed.
                        HasEvent = false;
                    }
                }
                else if (!reload)
                {
                    // A missing match closes the popup only on the first load; a reload keeps
                    // showing the last values.
                    Close(this);
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);

                // Errors close the popup only on the first load; timer reloads report them and
                // keep the popup open.
                if (!reload)
                {
                    Close(this);
                }
            }
            catch (Exception e)
            {
                OnException(e);

                if (!reload)
                {
                    Close(this);
                }
            }

            if (!reload)
            {
                Loading = false;
            }
        }

        private async Task<Event> GetLastEvent()
        {
            // The flag is cleared on the success path and again after either catch.
            _loadingEvents = true;
            try
            {
                var events = await ApiService.LoadMatchEvents(_matchId, OnUnbindCTS.Token);

                _loadingEvents = false;

                // Prefers the first goal event in the returned order, otherwise the first event of
                // any kind; a null or empty list gives null.
                return events?.FirstOrDefault(x => x.IsGoal) ?? events?.FirstOrDefault();
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
            _loadingEvents = false;
            return null;
        }

        #region Command actions

        private void OnCloseCommandExecute()
        {
            Close(this);
        }

        #endregion

        #region Methods

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var data = parameters.ReadAs<CurrentMatchBundle>();

            InitFromBundle(data);
        }

        public override void Start()
        {
            base.Start();

            // Start returns at once; the load runs on a pool thread and handles its own errors.
            Task.Run(() => LoadContent());
        }

        public override void Unbind()
        {
            // Stops further timer callbacks before the base unbind; nulling the field makes a
            // repeated Unbind skip the dispose.
            _refreshTimer?.Dispose();
            _refreshTimer = null;
            base.Unbind();
        }

        #endregion
    }
}
