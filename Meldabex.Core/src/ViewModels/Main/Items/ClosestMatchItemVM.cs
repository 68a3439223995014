/*
 * Drives one match card on the main screen. Callers push data in through SetMatchModel,
 * SetMatchTime, SetMatchInfo and SetEvents. The first three end in Update, which rebuilds the
 * status, the events flags, the vote flag, the time and date strings and the secondary button from
 * whatever models are currently stored. SetMatchInfo reads MatchModel.Winline, so SetMatchModel
 * must run before it. The commands turn taps into navigation through IMvxNavigationService, the
 * deeplink service or the system browser, and the TV command also sends an analytics event first.
 */
using System;
using System.Collections.Generic;
using Meldabex.API.Models;
using MvvmCross;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.Resources.Global;
using MvvmCross.Commands;
using Meldabex.Core.Services;
using Xamarin.Essentials;
using MvvmCross.Navigation;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.VotePlayers;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Services.Analytics;
using Meldabex.Core.ViewModels.Web;
using Meldabex.Core.ViewModels.Cabinet;
using System.Linq;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Core.Resources.Menu;

namespace Meldabex.Core.ViewModels.Main.Items
{
    /// <summary>
    /// A card-level view model with no Prepare or Initialize step; its state exists only through
    /// the public Set* methods and the bound commands.
    /// </summary>
    public class ClosestMatchItemVM : MvxViewModel
    {
        #region Commands
        /// <summary>
        /// Each command is created once on first read and then reused. Opening the match is enabled
        /// only while MatchModel is non-null, and the MatchModel setter raises CanExecuteChanged so
        /// the button state follows assignments.
        /// </summary>
        public IMvxCommand OpenMatchCmd => openMatchCmd ?? (openMatchCmd = new MvxCommand(OnOpenMatch, () => MatchModel != null));

        public IMvxCommand ChangeEventsVisibilityCmd => changeEventsVisibilityCmd ?? (changeEventsVisibilityCmd = new MvxCommand(OnChangeEventsVisibility));

        /// <summary>
        /// Forwards the tapped item's Model to OnMatchButtonTap, so Default buttons open the
        /// cabinet screen and the rest follow their Ref deeplink.
        /// </summary>
        public IMvxCommand<ClosestMatchButtonItemVm> ButtonSelectionChangedCmd => actionSelectionChangedCmd ??
                                                                                  (actionSelectionChangedCmd = new MvxCommand<ClosestMatchButtonItemVm>(t => OnMatchButtonTap(t.Model)));

        /// <summary>
        /// Enabled only while TicketButtonModel holds a Default-type button; the TicketButtonModel
        /// setter raises CanExecuteChanged.
        /// </summary>
        public IMvxCommand TicketsButtonCmd => ticketsButtonCmd ?? (ticketsButtonCmd = new MvxCommand(() => OnMatchButtonTap(TicketButtonModel), () => TicketButtonModel != null));

        public IMvxCommand SecondaryButtonCmd => secondaryButtonCmd ?? (secondaryButtonCmd = new MvxCommand(OnSecondaryButton));

        public IMvxCommand VoteForBestPlayerCmd => voteForBestPlayerCmd ?? (voteForBestPlayerCmd =
                                                      new MvxCommand(OnVoteForBestPlayer));

        /// <summary>
        /// Reads MatchModel.Winline without a null check on MatchModel, so the card must already
        /// have a match model when this fires.
        /// </summary>
        public IMvxCommand FreebetButtonCmd => _freebetButtonCmd ?? (_freebetButtonCmd = new MvxCommand(() => OnFreebetButtonCmd()));

        public IMvxCommand KoefButtonCmd => _koefButtonCmd ?? (_koefButtonCmd = new MvxCommand(() => OnKoefButtonCmd()));

        /// <summary>
        /// Sends an analytics event before checking the broadcast URL, so taps are logged even when
        /// there is nothing to open.
        /// </summary>
        public IMvxCommand TvBroadcastCommand =>
            _tvBroadcastCommand ?? (_tvBroadcastCommand = new MvxCommand(() => OnTvBroadcastCommand()));

        public IMvxCommand TicketsCommand =>
            _ticketsCommand ?? (_ticketsCommand = new MvxCommand(() => OnTicketsCommand()));

        #endregion

        #region Models

        /// <summary>
        /// Краткая информация матча
        /// </summary>
        public Match MatchModel
        {
            get => matchModel;
            // Uses a plain assignment instead of SetProperty, so bindings get no PropertyChanged
            // for MatchModel; only the open command's availability is refreshed.
            set
            {
                matchModel = value;
                OpenMatchCmd.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Инфо матча
        /// </summary>
        public ClosestMatchInfo MatchInfoModel { get; private set; }

        /// <summary>
        /// Время матча
        /// </summary>
        public MatchTime MatchTimeModel { get; private set; }

        #endregion

        #region Model Bindings

        /// <summary>
        /// Название турнира
        /// </summary>
        public string TournamentName
        {
            get => tournamentName;
            set => SetProperty(ref tournamentName, value);
        }

        /// <summary>
        /// Раунд турнира
        /// </summary>
        public string Tour
        {
            get => tour;
            set => SetProperty(ref tour, value);
        }

        /// <summary>
        /// Строка состояния матча (в процессе и тд)
        /// </summary>
        public string TimeState
        {
            get => timeState;
            set => SetProperty(ref timeState, value);
        }

        /// <summary>
        /// Строка для состояния матча (даты предстоящего матча)
        /// </summary>
        public string DateState
        {
            get => dateState;
            set => SetProperty(ref dateState, value);
        }

        /// <summary>
        /// Модель хоз команды
        /// </summary>
        public TeamFrame HomeTeam
        {
            get => homeTeam;
            set => SetProperty(ref homeTeam, value);
        }

        /// <summary>
        /// Модель гост команды
        /// </summary>
        public TeamFrame OnTheRoadTeam
        {
            get => onTheRoadTeam;
            set => SetProperty(ref onTheRoadTeam, value);
        }

        /// <summary>
        /// Модель счета матча
        /// </summary>
        public ScoreFrame Score
        {
            get => score;
            set => SetProperty(ref score, value);
        }

        /// <summary>
        /// Видимость иконки голосования за лучшего игрока
        /// </summary>
        public bool VoteForBestPlayerAvailable
        {
            get => voteForBestPlayerAvailable;
            set => SetProperty(ref voteForBestPlayerAvailable, value);
        }

        /// <summary>
        /// Открыты ли события
        /// </summary>
        public bool EventsOpen
        {
            get => eventsOpen;
            set => SetProperty(ref eventsOpen, value);
        }

        /// <summary>
        /// Может ли быть корректно открыт блок событий
        /// </summary>
        public bool CanShowEvents
        {
            get => canShowEvents;
            set => SetProperty(ref canShowEvents, value);
        }

        /// <summary>
        /// Состояние матча
        /// </summary>
        public MatchStatus Status
        {
            get => status;
            set => SetProperty(ref status, value);
        }

        public List<EventItemVM> HomeTeamEvents
        {
            get => homeTeamEvents;
            set => SetProperty(ref homeTeamEvents, value);
        }

        public List<EventItemVM> OnTheRoadTeamEvents
        {
            get => onTheRoadTeamEvents;
            set => SetProperty(ref onTheRoadTeamEvents, value);
        }

        /// <summary>
        /// Стиль отображения матча
        /// </summary>
        public TourStyle TourStyle
        {
            get =>tourStyle;
            set => SetProperty(ref tourStyle, value);
        }

        /// <summary>
        /// Тип билетов на матч
        /// </summary>
        public MatchTicketType TicketType
        {
            get => ticketType;
            set => SetProperty(ref ticketType, value);
        }

        /// <summary>
        /// HasButtons treats a null list as empty. Raising HasButtons here keeps the
        /// derived flag in step with every assignment.
        /// </summary>
        public List<ClosestMatchButtonItemVm> Buttons
        {
            get => buttons;
            set
            {
                SetProperty(ref buttons, value);
                RaisePropertyChanged(() => HasButtons);
            }
        }
        public bool HasButtons => Buttons?.Any() ?? false;

        public string TicketsButtonTitle
        {
            get => ticketsButtonTitle;
            set => SetProperty(ref ticketsButtonTitle, value);
        }

        /// <summary>
        /// Setting a button fills the title, shows the tickets button and enables its command;
        /// setting null hides it and clears the title in the same step.
        /// </summary>
        protected MatchButton TicketButtonModel
        {
            get => ticketButtonModel;
            set
            {
                ticketButtonModel = value;
                TicketsButtonTitle = ticketButtonModel?.Name;
                TicketsButtonVisible = ticketButtonModel != null;
                TicketsButtonCmd.RaiseCanExecuteChanged();
            }
        }

        public SecondButtonType SecondaryButtonType
        {
            get => secondaryButtonType;
            set => SetProperty(ref secondaryButtonType, value);
        }

        public string SecondaryButtonTitle
        {
            get => secondaryButtonTitle;
            protected set => SetProperty(ref secondaryButtonTitle, value);
        }

        public bool TicketsButtonVisible
        {
            get => ticketsButtonVisible;
            set => SetProperty(ref ticketsButtonVisible, value);
        }

        public bool ButtonsViewVisible
        {
            get => _buttonsViewVisible;
            set => SetProperty(ref _buttonsViewVisible, value);
        }

        public bool ShowWinlineView
        {
            get => _showWinlineView;
            set => SetProperty(ref _showWinlineView, value);
        }

        public bool ShowWinlineTranslation
        {
            get => _showWinlineTranslation;
            set => SetProperty(ref _showWinlineTranslation, value);
        }
        
        public string Koef1
        {
            get => _koef1;
            set => SetProperty(ref _koef1, value);
        }

        public string Koef2
        {
            get => _koef2;
            set => SetProperty(ref _koef2, value);
        }

        public string Koef3
        {
            get => _koef3;
            set => SetProperty(ref _koef3, value);
        }

        public string FreebetText
        {
            get => _freebetText;
            set => SetProperty(ref _freebetText, value);
        }

        public string FreebetIcon
        {
            get => _freebetIcon;
            set => SetProperty(ref _freebetIcon, value);
        }

        /// <summary>
        /// Fixed captions from the resource files; they are not tied to the current match.
        /// </summary>
        public string Koef1Info => MatchesResources.WinlineKoef1;
        public string Koef3Info => MatchesResources.WinlineKoef2;

        public string BuyTicketsText => MainResources.BuyTickets;
        public string TranslationsText => MatchesResources.TranslationsText;

        /// <summary>
        /// Written only by SetMatchModel, and only for matches whose Status is Comming together
        /// with a non-empty URL.
        /// </summary>
        public bool TicketsAvailable { get; private set; }
        public bool TranslationsAvailable { get; private set; }
        public bool ShowTwoTicketsView { get; private set; }

        #endregion

        #region Properties

        protected IMvxNavigationService NavigationService { get; }
        protected IDeeplinkNavigationVmService DeeplinkNavigationVmService { get; }
        protected ISessionService SessionService { get; }

        #endregion



        #region Fields

        private bool _showWinlineView;
        private bool _showWinlineTranslation;

        private string _koef1;
        private string _koef2;
        private string _koef3;
        private string _freebetText;
        private string _freebetIcon;


        private IMvxCommand changeEventsVisibilityCmd;
        private IMvxCommand<ClosestMatchButtonItemVm> actionSelectionChangedCmd;

        private IMvxCommand ticketsButtonCmd;
        private IMvxCommand secondaryButtonCmd;
        private IMvxCommand voteForBestPlayerCmd;
        private IMvxCommand openMatchCmd;
        private IMvxCommand _freebetButtonCmd;
        private IMvxCommand _koefButtonCmd;
        private IMvxCommand _tvBroadcastCommand;
        private IMvxCommand _ticketsCommand;
        private Match matchModel;
        private string tournamentName;
        private string tour;
        private string timeState;
        private string dateState;
        private TeamFrame homeTeam;
        private TeamFrame onTheRoadTeam;
        private ScoreFrame score;
        private bool voteForBestPlayerAvailable;
        private bool eventsOpen;
        private bool canShowEvents;
        private MatchStatus status;
        private List<EventItemVM> homeTeamEvents;
        private List<EventItemVM> onTheRoadTeamEvents;
        private TourStyle tourStyle;
        private MatchTicketType ticketType;
        private List<ClosestMatchButtonItemVm> buttons;
        private string ticketsButtonTitle;
        private MatchButton ticketButtonModel;
        private SecondButtonType secondaryButtonType;
        private string secondaryButtonTitle;
        private bool ticketsButtonVisible;
        private bool _buttonsViewVisible;
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the services; nothing is displayed until SetMatchModel supplies a match.
        /// </summary>
        public ClosestMatchItemVM(IMvxNavigationService navigationService, IDeeplinkNavigationVmService deeplinkNavigationVmService, ISessionService sessionService)
        {
            NavigationService = navigationService;
            DeeplinkNavigationVmService = deeplinkNavigationVmService;
            SessionService = sessionService;
        }
        
        /// <summary>
        /// Pushes an in-app web screen titled with the upper-cased Tickets resource; a null match
        /// or an empty URL does nothing.
        /// </summary>
        private void OnTicketsCommand()
        {
            if (!string.IsNullOrEmpty(MatchModel?.BuyTicketsUrl))
            {
                NavigationService.Navigate<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, MatchModel.BuyTicketsUrl, MenuResources.Tickets.ToUpper()));
            }
        }

        private void OnTvBroadcastCommand()
        {
            // Tags the event ios for iPhone and iPad and android for every other platform. The
            // language tag is rus when the settings culture is Russian and eng otherwise.
            var platform = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;
            var myPlatform = platform == PlatformType.iPhone || platform == PlatformType.iPad
                ? "tap_button_ios"
                : "tap_button_android";
            var myLanguage = AppSettings.SettingsCulture.IsRussianLanguage() ? "tap_button_rus" : "tap_button_eng";

            var events = new Dictionary<string, string>
            {
                {"event_name", "tap_button"},
                {"tap_button_type_app", "tap_button_remind_translation"},
                {"tap_button_os", myPlatform},
                {"tap_button_language", myLanguage}
            };

            Mvx.IoCProvider.Resolve<IFirebaseAnalytics>().SendEvent("tap_button", events);

            // Routes the broadcast URL through the deeplink service, while the Translation
            // secondary button opens the same URL in the system browser.
            if (!string.IsNullOrEmpty(MatchModel?.VideoBroadcastUrl))
                DeeplinkNavigationVmService.NavigateTo(MatchModel?.VideoBroadcastUrl);

        }

        #endregion

        #region Methods
        /// <summary>
        /// When no live time is known, this falls back to the model's own status, and to Comming if
        /// there is no model either. When live time is known, the status is derived from its
        /// TimeType.
        /// </summary>
        private MatchStatus ActualStatus(Match model, MatchTime matchTime)
        {
            return matchTime == null ? model?.Status ?? MatchStatus.Comming : CurrentMatchStatus(matchTime);
        }

        /// <summary>
        /// Navigates with DoublePush and only the match Id; the match screen loads its own data
        /// from that Id.
        /// </summary>
        private void OnOpenMatch()
        {
            NavigationService.Navigate<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, matchModel.Id));
        }

        private void SetOnTheRoadEvents(List<Event> events)
        {
            OnTheRoadTeamEvents = SetupEvents(events);
        }

        private void OnKoefButtonCmd()
        {
            if (MatchModel.Winline?.KoefUrl != null)
            {
                Browser.OpenAsync(MatchModel.Winline.KoefUrl);
            }
        }

        private void OnFreebetButtonCmd()
        {
            if (MatchModel.Winline?.FreebetBtn?.Url != null)
            {
                Browser.OpenAsync(MatchModel.Winline.FreebetBtn.Url);
            }
        }

        private void SetHomeEvents(List<Event> events)
        {
            HomeTeamEvents = SetupEvents(events);
        }

        /// <summary>
        /// Keeps only events flagged ShowOnTimeline and turns a null input into an empty list, so
        /// later Any() checks never see null.
        /// </summary>
        private List<EventItemVM> SetupEvents(List<Event> events) =>
            events?.Where(x => x.ShowOnTimeline).Select(SetupEvent).ToList() ??
            new List<EventItemVM>();

        private EventItemVM SetupEvent(Event model) => new EventItemVM(model);

        public bool HasLongNames { get; set; }
        /// <summary>
        /// Runs only when the match identity changes. HasLongNames is set when the two team names
        /// together exceed 16 characters, for example 9 + 8 = 17.
        /// </summary>
        private void SetNewMatchModel(Match model)
        {
            HomeTeam = new TeamFrame(model.HomeTeam);
            OnTheRoadTeam = new TeamFrame(model.OnTheRoadTeam);

            if ((HomeTeam.Name.Length + OnTheRoadTeam.Name.Length) > 16)
            {
                HasLongNames = true;
                RaisePropertyChanged(nameof(HasLongNames));
            }
            // Clears the previous match's events so they are not shown under the new teams;
            // SetEvents refills them.
            HomeTeamEvents = new List<EventItemVM>();
            OnTheRoadTeamEvents = new List<EventItemVM>();
            TournamentName = model.TournamentName;
            Tour = model.Tour;
        }

        /// <summary>
        /// Every in-play type (both halves, both overtimes, penalties) and any unknown type counts
        /// as Start.
        /// </summary>
        private MatchStatus CurrentMatchStatus(MatchTime matchTime)
        {
            switch (matchTime.TimeType)
            {
                case TimeType.NotStarted:
                    return MatchStatus.Comming;
                case TimeType.Finished:
                    return MatchStatus.End;
                default:
                    return MatchStatus.Start;
            }
        }

        public void SetTimeState(Match model, MatchTime matchTime)
        {
            TimeState = CurrentMatchTimeState(model, matchTime);
        }

        private void SetDateState(Match model, MatchTime matchTime)
        {
            DateState = CurrentMatchDateState(model, matchTime);
        }

        /// <summary>
        /// An upcoming match shows month and day using the "M" pattern in the settings culture. A
        /// finished match shows the pretty end-date string upper-cased, and anything else shows the
        /// upper-cased Now text.
        /// </summary>
        private string CurrentMatchDateState(Match model, MatchTime matchTime)
        {
            switch (ActualStatus(model, matchTime))
            {
                case MatchStatus.Comming:
                    return model.Date.ToString("M", AppSettings.SettingsCulture.DateTimeFormat);
                case MatchStatus.End:
                    return StringExtentionsMethods.ToPrettyEndMatchDateString(model.Date).ToUpper();
                default:
                    return GlobalResources.Now.ToUpper();
            }
        }

        /// <summary>
        /// The running clock is shown only when the model itself says Start and live time is
        /// available; otherwise the kickoff time is shown. Each period passes its window plus a
        /// minute offset: 45 for the second half, 90 and 105 for the overtimes. For example, 10
        /// minutes into the second half gives 10 + 45 = "55:00".
        /// </summary>
        private string CurrentMatchTimeState(Match model, MatchTime matchTime)
        {
            if (matchTime == null || model.Status != MatchStatus.Start)
                return GetMatchTime(model);
            switch (matchTime.TimeType)
            {
                case TimeType.NotStarted:
                    return GetMatchTime(model);
                case TimeType.FirstHalf:
                    return GetTimeString(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(45),
                        GetCurrentMatchDuration(matchTime));
                case TimeType.SecondHalf:
                    return GetTimeString(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(45),
                        GetCurrentMatchDuration(matchTime), 45);
                case TimeType.FirstOvertime:
                    return GetTimeString(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(15),
                        GetCurrentMatchDuration(matchTime), 90);
                case TimeType.SecondOvertime:
                    return GetTimeString(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(15),
                        GetCurrentMatchDuration(matchTime), 105);
                case TimeType.ServingPenalty:
                    return MatchesResources.Penalty.ToUpper();
                case TimeType.Finished:
                    return MatchesResources.Finished.ToUpper();
                default:
                    return "--:--";
            }
        }

        /// <summary>
        /// A kickoff time of exactly 00:00 is treated as unknown and yields an empty string; ended
        /// matches show the upper-cased Finished text instead of a time.
        /// </summary>
        private string GetMatchTime(Match model)
        {
            return model.Status != MatchStatus.End
                ? (model.Date.Hour == 0 && model.Date.Minute == 0 ? string.Empty : model.Date.ToString("HH:mm"))
                : MatchesResources.Finished.ToUpper();
        }

        /// <summary>
        /// Clamps the elapsed time into [from, to] and then adds startMin. For example, 50 minutes
        /// into the second half clamps to 45 and becomes 90:00. Minutes below 100 use two digits
        /// and higher values use three, so 7:30 into the second overtime gives 105 + 7 = "112:30".
        /// </summary>
        private string GetTimeString(TimeSpan from, TimeSpan to, TimeSpan actualTime, int startMin = 0)
        {
            string FormatTime(TimeSpan time)
            {
                var timeFormat = "{0:D2}:{1:D2}";
                if (time.TotalMinutes >= 100)
                {
                    timeFormat = "{0:D3}:{1:D2}";
                }

                return string.Format(timeFormat, (int)time.TotalMinutes, time.Seconds);
            }
            

            if (actualTime < from)
            {
                from = from.Add(TimeSpan.FromMinutes(startMin));
                return FormatTime(from);
            }
            if (actualTime > to)
            {
                to = to.Add(TimeSpan.FromMinutes(startMin));
                return FormatTime(to);
            }
            actualTime = actualTime.Add(TimeSpan.FromMinutes(startMin));
            return FormatTime(actualTime);
        }

        /// <summary>
        /// Elapsed time is the local clock shifted by MainViewModel.ServerTimeDiff, minus the
        /// period start. A negative result becomes zero. Without a known server offset it is always
        /// zero, so the clock shows just the period's starting minute.
        /// </summary>
        private TimeSpan GetCurrentMatchDuration(MatchTime matchTime)
        {
            if (MainViewModel.ServerTimeDiff != null)
            {
                var res = (DateTime.Now + MainViewModel.ServerTimeDiff.Value).Subtract(matchTime.Start);
                if (res.TotalSeconds <= 0) return new TimeSpan(0, 0, 0);
                return res;
            }

            return new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// Status is computed first because UpdateEvents, the vote flag and the date string all
        /// read it. The time string instead reads the model's own Status.
        /// </summary>
        private void Update()
        {
            Status = ActualStatus(MatchModel, MatchTimeModel);

            UpdateEvents();

            // Voting is offered only for finished matches whose info explicitly enables it;
            // missing info counts as disabled.
            VoteForBestPlayerAvailable = Status == MatchStatus.End && (MatchInfoModel?.ShowGDriveBestPlayer ?? false);

            if (MatchModel != null)
            {
                SetTimeState(matchModel, MatchTimeModel);
                SetDateState(MatchModel, MatchTimeModel);
            }

            SetupSecondaryButton();
        }

        /// <summary>
        /// Forces None when the match is missing or not upcoming, when info is missing or its
        /// ticket type is not ButtonCommon, or when info already has a Default button. Otherwise
        /// the current SecondaryButtonType is kept, and the title is then derived from whichever
        /// type remains.
        /// </summary>
        private void SetupSecondaryButton()
        {
            if (MatchModel == null ||
                MatchModel.Status != MatchStatus.Comming ||
                MatchInfoModel == null ||
                MatchInfoModel.MatchTicketType != MatchTicketType.ButtonCommon ||
                (MatchInfoModel.Buttons?.Any(t => t.ButtonType == MatchButtonType.Default) ?? false)
            )
            {
                SecondaryButtonType = SecondButtonType.None;
            }

            switch (SecondaryButtonType)
            {
                case SecondButtonType.None:
                    SecondaryButtonTitle = null;
                    break;
                case SecondButtonType.BuyTickets:
                    SecondaryButtonTitle = MainResources.BuyTickets;
                    break;
                case SecondButtonType.Translation:
                    SecondaryButtonTitle = MainResources.Translation;
                    break;
            }
        }

        /// <summary>
        /// Live matches open the events block by default. Events can be shown only for non-upcoming
        /// matches that have at least one event on either side. Each Update recomputes EventsOpen,
        /// so a user toggle lasts only until the next update.
        /// </summary>
        private void UpdateEvents()
        {
            EventsOpen = Status == MatchStatus.Start;
            CanShowEvents = Status != MatchStatus.Comming && (OnTheRoadTeamEvents?.Any() == true || HomeTeamEvents?.Any() == true);
        }

        /// <summary>
        /// Toggles the block but keeps it closed whenever CanShowEvents is false.
        /// </summary>
        private void OnChangeEventsVisibility()
        {
            EventsOpen = CanShowEvents && !EventsOpen;
        }

        /// <summary>
        /// Default-type buttons always lead to the cabinet screen. Other buttons navigate through
        /// the deeplink service only when their Ref is non-empty.
        /// </summary>
        private void OnMatchButtonTap(MatchButton button)
        {
            if (button.ButtonType == MatchButtonType.Default)
            {
                NavigationService.Navigate<CabinetV2ViewModel>();
                return;
            }
            var url = button?.Ref;
            if (!url.IsNullOrEmtpy())
            {
                DeeplinkNavigationVmService.NavigateTo(url);
            }
        }
        [Obsolete("Отключаем голосование на главном экране")]
        private void OnVoteForBestPlayer()
        {
            if (!SessionService.Alive)
            {
                NavigationService.Navigate<AuthViewModel>(new BaseBundle(NavigationType.Push));
                return;
            }

            NavigationService.Navigate<VotePlayerViewModel>(
                new VoteBundle(MatchModel.Id, NavigationType.PresentModal, true));
        }
     
        /// <summary>
        /// Tickets open in the in-app web screen with a header, while a translation opens the URL
        /// in the system browser. Type None, or an empty URL, does nothing.
        /// </summary>
        private void OnSecondaryButton()
        {
            if (MatchModel == null)
            {
                return;
            }

            switch (SecondaryButtonType)
            {
                case SecondButtonType.BuyTickets:
                    if (!MatchModel.BuyTicketsUrl.IsNullOrEmpty())
                        NavigationService.Navigate<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, MatchModel.BuyTicketsUrl, MenuResources.Tickets.ToUpper()));
                    break;
                case SecondButtonType.Translation:
                    if (!MatchModel.VideoBroadcastUrl.IsNullOrEmpty())
                        Browser.OpenAsync(MatchModel.VideoBroadcastUrl);
                    break;
            }
        }

        /// <summary>
        /// Splits the incoming buttons: the first Default-type button becomes TicketButtonModel,
        /// and all others become list items. For example, [Default, A, B] gives Buttons [A, B] plus
        /// a tickets button. A null or empty array clears both but leaves ButtonsViewVisible
        /// unchanged.
        /// </summary>
        private void SetButtons(MatchButton[] btns)
        {
            if (btns.IsNullOrEmpty())
            {
                Buttons       = new List<ClosestMatchButtonItemVm>();
                TicketButtonModel = null;
                return;
            }

            ButtonsViewVisible = true;
            Buttons       = btns
                .Where(t => t.ButtonType != MatchButtonType.Default)
                .Select(SetupButton)
                .ToList();
            TicketButtonModel = btns.FirstOrDefault(t => t.ButtonType == MatchButtonType.Default);
        }

        private ClosestMatchButtonItemVm SetupButton(MatchButton arg) => new ClosestMatchButtonItemVm(arg);

        // Обновить модель матча
        public void SetMatchModel(Match model)
        {
            // A match counts as new when there was none before or its Id differs. An update with
            // the same Id keeps the team frames and the events already shown.
            var newModel = MatchModel == null || MatchModel.Id != model.Id;
            MatchModel = model;
            if (newModel)
            {
                SetNewMatchModel(model);
            }
            // Status is first taken from the model; the Update call at the end may override it
            // when live time is known.
            Status = model.Status;
            Score = new ScoreFrame(model.Score, model.Status);
            // The odds block is shown only for upcoming matches whose model has a Winline section;
            // the Koef and freebet values are copied even when the block is hidden.
            ShowWinlineView = model.Winline != null && model.Status == MatchStatus.Comming;
            Koef1 = model.Winline?.Koef1;
            Koef2 = model.Winline?.Koef2;
            Koef3 = model.Winline?.Koef3;
            FreebetText = model.Winline?.FreebetBtn?.Title;
            FreebetIcon = model.Winline?.FreebetBtn?.Icon;
            // The two-button view appears when an upcoming match has a tickets URL or a broadcast
            // URL.
            TicketsAvailable = model.Status == MatchStatus.Comming && !string.IsNullOrEmpty(model.BuyTicketsUrl);
            TranslationsAvailable = model.Status == MatchStatus.Comming && !string.IsNullOrEmpty(model.VideoBroadcastUrl);
            ShowTwoTicketsView = TicketsAvailable || TranslationsAvailable;
            Update();
        }

        // Обновить состояние матча
        public void SetMatchTime(MatchTime matchTime)
        {
            // Null is accepted and means no live time, so status and time fall back to the model's
            // values.
            MatchTimeModel = matchTime;
            Update();
        }

        // Обновить инфо матча
        public void SetMatchInfo(ClosestMatchInfo matchInfo)
        {
            // matchInfo must be non-null, and MatchModel must already be set because Winline is
            // read from it below.
            MatchInfoModel = matchInfo;
            // The three common styles all collapse to Stub; for example SoonMatch becomes Stub,
            // while any other style passes through unchanged.
            TourStyle = IsCommonTourStyle(matchInfo.TourStyle) ? TourStyle.Stub : matchInfo.TourStyle;
            SetButtons(matchInfo.Buttons);
            // The translation banner shows only for live matches with a Winline section and no
            // Default (tickets) button in the info.
            ShowWinlineTranslation = (MatchModel.Winline != null && MatchModel.Status == MatchStatus.Start &&
                                      !(matchInfo.Buttons?.Any(t => t.ButtonType == MatchButtonType.Default) ?? false));
            Update();
        }
        
        private bool IsCommonTourStyle(TourStyle tourStyle)
        {
            return new[] {TourStyle.Stub, TourStyle.SoonMatch, TourStyle.LastMatchWithResult}.Contains(tourStyle);
        }
        /// <summary>
        /// OwnTeam events go to the home side and Opponent events to the away side; events of any
        /// other team type are dropped. Only the events flags are refreshed, so time, date and
        /// buttons stay as they were.
        /// </summary>
        public void SetEvents(List<Event> events)
        {
            SetHomeEvents(events?.Where(p => p.TeamType == EventTeamType.OwnTeam).ToList());
            SetOnTheRoadEvents(events?.Where(p => p.TeamType == EventTeamType.Opponent).ToList());
            UpdateEvents();
        }
        /// <summary>
        /// None clears the secondary button title; BuyTickets and Translation select both the title
        /// and the action taken in OnSecondaryButton.
        /// </summary>
        public enum SecondButtonType
        {
            None,
            BuyTickets,
            Translation
        }
        #endregion
    }
}
