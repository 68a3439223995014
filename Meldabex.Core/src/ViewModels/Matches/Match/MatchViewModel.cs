using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics;
using Meldabex.Core.ViewModels.Matches.Match.Items.Tracking;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;

namespace Meldabex.Core.ViewModels.Matches.Match
{
    [Deeplink("match")]
    public class MatchViewModel : RefreshViewModel
    {
        private const int CompositionTabIndex = 1;
        private const int TabsAmount = 3;
        private readonly IMatchesService _matchesService;
        private readonly IClosestMatchEventService _closestMatchEventService;
        private readonly IMatchLiveBlockLoaderService _matchLiveBlockLoaderService;
        private readonly ITeamsService _teamsService;

        private MatchTabType? _startMatchTabType;
        private API.Models.Match _match;
        private string _matchId;
        private bool _isInitialized;
        private bool _firstRun;
        private Timer _onServerTimer;
        private Timer _onMatchTimer;
        private InfoSectionViewModel _infoSection;
        private TrackingSectionViewModel _trackingSection;
        private bool _dataLoaded;
        private int selectedTabIndex;

        public MatchViewModel(IMatchesService matchesService,
                              IClosestMatchEventService closestMatchEventService,
                              IMatchLiveBlockLoaderService matchLiveBlockLoaderService, 
                              ITeamsService teamsService)
        {
            _matchesService = matchesService;
            _closestMatchEventService = closestMatchEventService;
            _matchLiveBlockLoaderService = matchLiveBlockLoaderService;
            _teamsService = teamsService;
            Tabs = new MvxObservableCollection<BaseMatchTabViewModel>();
            ShareCommand = new MvxCommand(Share);
        }

        public override bool Reloading
        {
            get => base.Reloading;
            set
            {
                base.Reloading = value;
                foreach (var tab in Tabs)
                    tab.Reloading = value;
            }
        }

        public IMvxCommand ShareCommand { get; }

        public InfoSectionViewModel InfoSection
        {
            get => _infoSection;
            set => SetProperty(ref _infoSection, value);
        }

        public TrackingSectionViewModel TrackingSection
        {
            get => _trackingSection;
            set => SetProperty(ref _trackingSection, value);
        }

        public bool DataLoaded
        {
            get => _dataLoaded;
            set => SetProperty(ref _dataLoaded, value);
        }

        public int SelectedTabIndex
        {
            get => selectedTabIndex;
            set
            {
                selectedTabIndex = value;

                if (Tabs is not null)
                {
                    for (var i = 0; i < Tabs.Count; i++)
                    {
                        var isSelected = selectedTabIndex == i;
                        Tabs[i].IsSelected = isSelected;

                        if (isSelected && !Tabs[i].AnalyticsName.IsNullOrEmtpy() && !Tabs[i].AnalyticsClass.IsNullOrEmtpy())
                        {
                            FirebaseAnalytics?
                                .SetScreenNameAndClass(Tabs[i].AnalyticsName, Tabs[i].AnalyticsClass);
                        }
                    }
                }

                RaisePropertyChanged(() => SelectedTabIndex);
            }

        }

        public MvxObservableCollection<BaseMatchTabViewModel> Tabs { get; }

        public override void ViewDisappeared()
        {
            DisposeTimers();
            base.ViewDisappeared();
        }

        public override void Start()
        {
            base.Start();
            _firstRun = true;
            var tabs = new BaseMatchTabViewModel[]
            {
                new MatchLiveTabViewModel(_matchLiveBlockLoaderService, ChangeTab) { IsSelected = true },
                new MatchCompositionTabViewModel(_teamsService),
                new MatchStatisticsTabViewModel(_matchesService)
            };

            Tabs.ReplaceWith(tabs);

            Task.Run(async () => await RefreshAsync(true)).ConfigureAwait(false);

            if (_startMatchTabType.HasValue)
                ChangeTab(_startMatchTabType.Value);
        }


        protected override Task ReloadContent()
        {
            return Task.Run(async () =>
            {
                Reloading = true;

                await RefreshAsync(false, true).ConfigureAwait(false);

                Reloading = false;
            });
        }

        protected override Task LoadMoreContent()
        {
            return null;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<MatchBundle>();
            VmNavigationType = bundle.NavigationType == Core.Models.NavigationType.Unknown ? Core.Models.NavigationType.Push : bundle.NavigationType;
            _matchId = bundle.MatchId;
            _startMatchTabType = bundle.StartMatchTabType;
            AnalyticsName = "Матчи/Матч-" + (_match?.Id ?? _matchId);
        }

        private async Task RefreshAsync(bool showLoad = false, bool ignoreCache = false)
        {
            Loading = showLoad;

            try
            {
                if (!_isInitialized || ignoreCache)
                {
                    var match = await _matchesService.LoadMatchInfo(_matchId, OnUnbindCTS.Token);
                    SetAnalytics(match);
                    await InitContent(match);

                    Loading = false;

                    await InitTabs();
                    if (_startMatchTabType.HasValue)
                        ChangeTab(_startMatchTabType.Value);
                    else
                        SelectedTabIndex = 0;

                    _isInitialized = true;
                }
                else
                {
                    var matchWithCheck = await _matchesService.LoadMatchInfoWithCacheCheck(_matchId, OnUnbindCTS.Token);
                    if (!matchWithCheck.IsCacheSameWithResponse)
                        await InitContent(matchWithCheck.Model);
                    else
                    {
                        await ReloadEvents();

                        if (_match.Status == MatchStatus.Live)
                            await ReloadOnServerCheckingTimer();
                    }

                    Loading = false;

                    await InitTabs(matchWithCheck.IsCacheSameWithResponse);
                }

                DataLoaded = true;
            }
            catch (ConnectionException cex)
            {
                OnConnectionException(cex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        private Task InitTabs(bool isCacheSameWithMatch = false)
        {
            return Task.WhenAll(Tabs.Select(tab => tab.SetItems(_match, isCacheSameWithMatch)));
        }

        private async Task ReloadEvents()
        {
            if (InfoSection is null)
                return;

            var events = (await _closestMatchEventService.LoadEvents(_match)).ToArray();
            InfoSection.SetEvents(events);
        }

        private async Task InitContent(API.Models.Match match)
        {
            _match = match;

            // Update Info Section
            var events = (await _closestMatchEventService.LoadEvents(_match)).ToArray();
            var timeState = InfoSection?.TimeState;
            AFBannerFrame adfox = null;

            if (_match.Status == MatchStatus.Finished)
            {
                adfox = new AFBannerFrame
                {
                    Position = Core.Models.AFBannerPosition.MatchCenterMainAfterGame
                };
            }

            InfoSection = new InfoSectionViewModel(_match, events, timeState, adfox);

            if (_match.Status is MatchStatus.Live)
            {
                StartOnTheMatchCheckingTimer(_match);
                await ReloadOnServerCheckingTimer();
            }

            if (_match.Status is MatchStatus.Finished)
            {
                DisposeTimers();
            }

            var isCurrentDateMore60MinutesToMatchDate = DateTime.UtcNow.AddHours(3) > _match.Date.AddHours(-1);

            if (_match.Status != MatchStatus.Scheduled && Tabs.Count != TabsAmount)
            {
                Tabs.Insert(CompositionTabIndex, new MatchCompositionTabViewModel(_teamsService));
            }
            else if (_match.Status == MatchStatus.Scheduled && !isCurrentDateMore60MinutesToMatchDate && Tabs.Count == TabsAmount)
            {
                Tabs.RemoveAt(CompositionTabIndex);
            }
        }

        private async Task ReloadOnServerCheckingTimer()
        {
            var matchTime = await _matchesService.LoadMatchTime(_matchId, OnUnbindCTS.Token);
            if (matchTime is not null)
                StartOnTheServerCheckingTimer(matchTime);
        }

        private void Share()
        {
            var isEnCulture = !AppSettings.SettingsCulture.IsRussianLanguage();

            var subjectTeams = _match.HomeTeam.Name.ToUpperInvariant() + " – " + _match.OnTheRoadTeam.Name.ToUpperInvariant();
            var subTitle = $"{_match.TournamentName}, {_match.Date.ToString(format: "dd MMMM yyyy", AppSettings.SettingsCulture.DateTimeFormat).ToLowerInvariant()}";
            var link = $"https://{(isEnCulture ? "en." : string.Empty)}club-site.example/club/calendar/matches/" + _matchId + ".html";

            var request = new ShareTextRequest
            {
                Title = Resources.Global.GlobalResources.FC_Meldabex,
                Text = subjectTeams + "\n" + subTitle   + "\n" + link
            };

            Xamarin.Essentials.Share.RequestAsync(request);
        }

        private void StartOnTheMatchCheckingTimer(API.Models.Match match)
        {
            if (match is null)
                return;

            if (_onMatchTimer is null && match.Status == MatchStatus.Live)
            {
                _onMatchTimer = new Timer(
                    (timer) => Task.Run(() => RefreshAsync()).ConfigureAwait(false),
                    null,
                    TimeSpan.FromSeconds(30),
                    TimeSpan.FromSeconds(30)
                );
            }
        }

        private void StartOnTheServerCheckingTimer(MatchTime matchTime, bool overwriteServerTime = false)
        {
            InfoSection.SetMatchTime(matchTime);

            var serverTimeDiff = MainViewModel.ServerTimeDiff;
            if (!serverTimeDiff.HasValue || (overwriteServerTime && matchTime is not null))
            {
                var serverTime = matchTime.CurrentTime;
                MainViewModel.ServerTimeDiff = matchTime.CurrentTime.DateTime - DateTime.UtcNow;
            }

            if (_onServerTimer is null)
            {
                _onServerTimer = new Timer(
                    (timer) =>
                    {
                        InfoSection?.UpdateTimeState();
                    },
                    null,
                    TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(1)
                );
            }
        }

        private void DisposeTimers()
        {
            if (_onMatchTimer is not null)
            {
                _onMatchTimer.Dispose();
                _onMatchTimer = null;
            }

            if (_onServerTimer is not null)
            {
                _onServerTimer.Dispose();
                _onServerTimer = null;
            }
        }

        public override void ViewAppeared()
        {
            if (!_firstRun)
            {
                _isInitialized = false;
                Task.Run(() => RefreshAsync());
            }

            _firstRun = false;
        }

        private void ChangeTab(MatchTabType matchTabType)
        {
            var selectedTab = Tabs.FirstOrDefault(tab => tab.Type == matchTabType);
            if (selectedTab is null)
                return;

            SelectedTabIndex = Tabs.IndexOf(selectedTab);
        }

        private void SetAnalytics(API.Models.Match match)
        {
            AnalyticsName = string.Format("Матч Центр \\ Матч Центр \\ Детальный экран матча - {0} - {1}, {2:dd.MM.yy}",
                                          match.HomeTeam.Name,
                                          match.OnTheRoadTeam.Name,
                                          match.Date);
            AnalyticsClass = string.Format("Матч Центр \\ Детальный экран матча - {0} - {1}, {2:dd.MM.yy}",
                                          match.HomeTeam.Name,
                                          match.OnTheRoadTeam.Name,
                                          match.Date);

            FirebaseAnalytics?.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
        }
    }
}
