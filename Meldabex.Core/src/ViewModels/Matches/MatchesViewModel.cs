/*
 * Drives a screen that lists one team's matches for a chosen season and shows their dates on a
 * month calendar. Start runs LoadContent on a background task. That loads the teams, then the
 * selected team's seasons, then that season's matches, and the Title and Season frames rerun the
 * later steps when their selection changes. Each fresh matches load cancels the previous
 * OnUnbindCTS source and creates a new one, so a request still in flight ends in an
 * OperationCanceledException, which is ignored. The Dates, CurrentMonthDate and SelectedDate
 * setters call into one another to keep SelectedItem in step with the calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Commands;
using Meldabex.Core.Models.Bundles;
using ConnectionBase.Exceptions;
using MvvmCross.Plugin.Messenger;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Matches.Items;
using Microsoft.AppCenter.Crashes;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Web;
using Meldabex.Core.Models;
using Meldabex.Core.Resources;
using System.Timers;
using Meldabex.API.Services;
using Meldabex.API.Services.ApiCache;
using Xamarin.Essentials;
using Meldabex.Core.Helpers;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;

namespace Meldabex.Core.ViewModels.Matches
{
    [Deeplink("matches")]
    public class MatchesViewModel :  RefreshViewModel
    {
        /// <summary>
        /// Page size passed to LoadTeamMatches. A page holding at least this many matches sets
        /// CanLoadMore, so LoadMoreContent may fetch the next one.
        /// </summary>
        private const int COUNT = 1000;
        /// <summary>
        /// Offset of the next page. It is reset to 0 on a team or season change and on reload, and
        /// advanced by the number of matches each page returns.
        /// </summary>
        int _offset;
        /// <summary>
        /// Set only by InitFromBundle when the bundle's state string parses. LoadContent reads it
        /// once after the first load and then clears it.
        /// </summary>
        bool _initFromBundle;
        MatchesState _matchesStateFromBundle;

        /// <summary>
        /// Month starts at offset zero, stored by GetStartMonth. OnMonthCommand will not page past
        /// them. Until GetStartMonth has run with both bounds, they hold default(DateTimeOffset)
        /// and no bound stops paging.
        /// </summary>
        DateTimeOffset _min;
        DateTimeOffset _max;

        IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand
        {
            get => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<MatchItemVM>(OnItemSelectionExecute));
        }

        IMvxCommand _nextMonthCommand;
        public IMvxCommand NextMonthCommand
        {
            get => _nextMonthCommand ?? (_nextMonthCommand = new MvxCommand(() => OnMonthCommand(true)));
        }

        IMvxCommand _prevMonthCommand;
        public IMvxCommand PrevMonthCommand
        {
            get => _prevMonthCommand ?? (_prevMonthCommand = new MvxCommand(() => OnMonthCommand(false)));
        }

        IMvxCommand _calendarCommand;
        public IMvxCommand CalendarCommand
        {
            get => _calendarCommand ?? (_calendarCommand = new MvxCommand(OnCalendarCommand));
        }

        IMvxCommand _openSelectedMatchDetailsCommand;
        public IMvxCommand OpenSelectedMatchDetailsCommand
        {
            // Only a MatchItemVM opens details. A null selection or any other IMatchItemVM, such
            // as a banner, does nothing.
            get => _openSelectedMatchDetailsCommand ?? (_openSelectedMatchDetailsCommand = new MvxCommand(() =>
            {
                if (SelectedItem is MatchItemVM matchItem)
                    ShowViewModel<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, matchItem.Model.Id));
            }));
        }

        TitleCategoriesFrame _title;
        public TitleCategoriesFrame Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        PeriodCategoriesFrame _season;
        public PeriodCategoriesFrame Season
        {
            get => _season;
            set => SetProperty(ref _season, value);
        }

        MvxObservableCollection<IMatchItemVM> _items;
        public MvxObservableCollection<IMatchItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        IMatchItemVM _selectedItem;
        public IMatchItemVM SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        List<MatchCalendarEvent> _dates;
        public List<MatchCalendarEvent> Dates
        {
            get => _dates;
            // A non-empty list sets MinDate to day 1 of its earliest month and MaxDate to the last
            // day of its latest month. For example, events in months 3 and 6 of one year give day
            // 1 of month 3 and day 30 of month 6. These values are built from unspecified-kind
            // DateTimes, so they carry the local offset. A null or empty list leaves both bounds
            // unchanged.
            set
            {
                if (value != null && value.Any())
                {
                    DateTimeOffset minDate = value.Min(t => t.Date);
                    MinDate = new DateTimeOffset(new DateTime(minDate.Year, minDate.Month, 1));

                    DateTimeOffset maxDate = value.Max(t => t.Date);
                    MaxDate = new DateTimeOffset(new DateTime(maxDate.Year, maxDate.Month, DateTime.DaysInMonth(maxDate.Year, maxDate.Month)));
                }

                // Clearing SelectedDate runs OnDateChangedExecute(null) before the new list is
                // stored. That clears the selection and picks the nearest match from whatever
                // Items holds at that moment.
                SelectedDate = default;

                SetProperty(ref _dates, value);
            }
        }

        DateTimeOffset? _maxDate;
        public DateTimeOffset? MaxDate
        {
            get => _maxDate;
            set => SetProperty(ref _maxDate, value);
        }

        DateTimeOffset? _minDate;
        public DateTimeOffset? MinDate
        {
            get => _minDate;
            set => SetProperty(ref _minDate, value);
        }

        DateTimeOffset? _selectedDate;
        public DateTimeOffset? SelectedDate
        {
            get => _selectedDate;
            set
            {
                // OnDateChangedExecute runs on every assignment, even when the value is unchanged,
                // so assigning the same date selects the item again.
                SetProperty(ref _selectedDate, value);
                OnDateChangedExecute(value);
            }
        }

        DateTimeOffset? currentMonthDate;
        public DateTimeOffset? CurrentMonthDate
        {
            get => currentMonthDate;
            // Changing the month clears the selected date, which reselects the nearest match.
            // SelectedMonth then becomes the upper-case month name in the app culture. A null
            // month leaves SelectedMonth as it was.
            set
            {
                SetProperty(ref currentMonthDate, value);
                SelectedDate = default;

                if (value.HasValue)
                    SelectedMonth = value.Value.ToString("MMMM", AppSettings.SettingsCulture.DateTimeFormat).ToUpperInvariant();
            }
        }

        string _selectedMonth;
        public string SelectedMonth
        {
            get => _selectedMonth;
            set => SetProperty(ref _selectedMonth, value);
        }

        MatchesState _state;
        public MatchesState State
        {
            get => _state;
            // Analytics names and the screen report change only when the state actually changes.
            // Any state other than List is reported as the calendar screen.
            set
            {
                if (_state != value)
                {
                    if (value == MatchesState.List)
                    {
                        AnalyticsName = "Раздел \"Матчи\" \\ Расписание матчей";
                        AnalyticsClass = "Расписание матчей";
                    }
                    else
                    {
                        AnalyticsName = "Раздел \"Матчи\" \\ Календарь матчей";
                        AnalyticsClass = "Календарь матчей";
                    }

                    FirebaseAnalytics?.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
                }

                SetProperty(ref _state, value);
            }
        }

        bool _fromDeeplink;
        public bool FromDeeplink
        {
            get => _fromDeeplink;
            set => SetProperty(ref _fromDeeplink, value);
        }

        public string RemainderText
        {
            get => MatchesResources.SubscribeToCalendar;
        }

        IMatchesService _apiService;
        public IMatchesService ApiService
        {
            // The service is resolved from the IoC container on first access and cached. The
            // deeplink navigation service below works the same way.
            get => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IMatchesService>());
        }

        IDeeplinkNavigationVmService _deeplinkNavigationVmService;
        public IDeeplinkNavigationVmService DeeplinkNavigationVmService
        {
            get => _deeplinkNavigationVmService ?? (_deeplinkNavigationVmService = Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>());
        }

        public MatchesViewModel()
        {
            // Analytics start with the list-screen names. The frame callbacks wired here drive the
            // reloads when the user picks a team or a season.
            TrackInAnalytics = true;
            AnalyticsName = "Раздел \"Матчи\" \\ Расписание матчей";
            AnalyticsClass = "Расписание матчей";

            Title = new TitleCategoriesFrame(MeldabexResources.MenuMatches)
            {
                OnSelectionChanged = OnTeamSelectionChangedExecute
            };
            Season = new PeriodCategoriesFrame(MatchesResources.SelectSeasonMessage)
            {
                OnSelectionChanged = OnSeasonSelectionChangedExecute
            };
            Items = new MvxObservableCollection<IMatchItemVM>();
        }

        /// <summary>
        /// Keeps only the year and month as seen in the input's own offset, and returns day 1 at
        /// midnight with offset zero. For example, any time on day 17 of month 5 gives day 1 of
        /// month 5 at 00:00 +00:00.
        /// </summary>
        private DateTimeOffset MonthDate(DateTimeOffset date)
        {
            return new DateTimeOffset(date.Year, date.Month, 1, 0, 0, 0, TimeSpan.Zero);
        }

        /// <summary>
        /// Returns null if either bound is missing. Otherwise it takes the month of SelectedDate,
        /// or of the current time when none is selected, and keeps it if it falls within the
        /// bounds, else falls back to _min. For example, bounds of months 3 to 6 with today in
        /// month 8 return day 1 of month 3. It also stores _min and _max as a side effect.
        /// </summary>
        private DateTimeOffset? GetStartMonth(DateTimeOffset? minDate, DateTimeOffset? maxDate)
        {
            if (!minDate.HasValue || !maxDate.HasValue)
                return default;

            DateTimeOffset date = SelectedDate == null ? MonthDate(DateTimeOffset.Now) : MonthDate(SelectedDate.Value);
            _min = MonthDate(minDate.Value);
            _max = MonthDate(maxDate.Value);
            return date >= _min && date <= _max ? date : _min;
        }

        private void InitFromBundle(MatchesBundle bundle)
        {
            // A bundle with the default navigation type is treated as ClearAndPush. If the state
            // string does not parse, both flags stay unset, so LoadContent keeps the current
            // State.
            VmNavigationType = bundle.NavigationType == default(NavigationType) ? NavigationType.ClearAndPush : bundle.NavigationType;
            if (Enum.TryParse(bundle.MatchesState, out MatchesState matchesState))
            {
                _initFromBundle = true;
                _matchesStateFromBundle = matchesState;
            }
        }

        /// <summary>
        /// Loading stays true for the whole load. After the first load that follows a bundle with a
        /// valid state, State takes the bundle's state and FromDeeplink is raised, once: the flag is
        /// then cleared so later reloads don't raise it again.
        /// </summary>
        async Task LoadContent()
        {
            Loading = true;
            await LoadFullContent();
            if (_initFromBundle)
            {
                State = _matchesStateFromBundle;
                FromDeeplink = true;
                _initFromBundle = false;
            }
            Loading = false;
        }

        async Task LoadFullContent()
        {
            try
            {
                // Cancelling the earlier source stops any load still running before a new token is
                // issued.
                var source = OnUnbindCTS;
                if (source != null && !source.IsCancellationRequested)
                    OnUnbindCTS.Cancel();

                OnUnbindCTS = new CancellationTokenSource();
                var categories = await ApiService.LoadMatchesTeams(OnUnbindCTS.Token);
                // A null or empty team list leaves the frames, items and dates exactly as they
                // were.
                if (!categories.IsNullOrEmpty())
                {
                    // LoadSeasonsAndMatchesContent reads Title.SelectedItem, so the frame must be
                    // initialised first.
                    Title.Init(categories);
                    await LoadSeasonsAndMatchesContent();
                }
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        /// <summary>
        /// Has no catch of its own, so failures reach the callers (LoadFullContent and
        /// OnTeamSelectionChangedExecute), which handle them. It uses the current token without
        /// replacing it.
        /// </summary>
        async Task LoadSeasonsAndMatchesContent()
        {
            var seasons = await Mvx.IoCProvider.Resolve<ITeamsService>().LoadTeamSeasons(Title.SelectedItem.ID, OnUnbindCTS.Token);

            if (!seasons.IsNullOrEmpty())
            {
                Season.Init(seasons);
                await LoadOnlyMatchesContent(Title.SelectedItem.ID, Season.SelectedItem.ID);
            }
        }

        async Task LoadOnlyMatchesContent(string teamId, string seasonId)
        {
            var source = OnUnbindCTS;
            // Issuing a fresh token here means that a matches load started by another team or
            // season change is cancelled rather than overwriting this one.
            if (source != null && !source.IsCancellationRequested)
                OnUnbindCTS.Cancel();

            OnUnbindCTS = new CancellationTokenSource();
            try
            {
                var matches = await ApiService.LoadTeamMatches(teamId, seasonId, _offset, COUNT, OnUnbindCTS.Token);
                await Task.Delay(500);
                if (!matches.IsNullOrEmpty())
                {
                    // For example, 1000 matches returned sets CanLoadMore, and 640 clears it.
                    CanLoadMore = matches.Count >= COUNT;
                    _offset += matches.Count;
                    var items = new MvxObservableCollection<IMatchItemVM>(matches.Select(SetupItem));
                    // Calendar events are built from the match items before AdsInit adds banners,
                    // and are sorted newest first. Banners go into the same collection before it
                    // is assigned to Items, so the view receives one finished replacement.
                    Dates = items.Select(x => SetupEvent(x)).OrderByDescending(x => x.Date).ToList();
                    AdsInit(items);

                    Items = items;
                    // Runs after Items is assigned, because SelectNearestMatch searches Items.
                    SelectNearestMatch();
                }
                else
                {
                    // An empty or null page resets paging, the selection, the list and the
                    // calendar together.
                    _offset = 0;
                    CanLoadMore = false;
                    SelectedItem = null;
                    Items = new MvxObservableCollection<IMatchItemVM>();
                    Dates = new List<MatchCalendarEvent>();
                }
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        /// <summary>
        /// Groups items by month start at offset zero and removes duplicates within each month with
        /// MatchItemComparer. It then inserts a banner after each month's block, alternating Media
        /// and Media2 positions. Traced: month groups of 3 and 2 put the first banner (Media) at
        /// index 3, making i 4, and the second banner (Media2) at index 6, making i 7. Each banner
        /// gets a new Guid string as its identifier.
        /// </summary>
        void AdsInit(MvxObservableCollection<IMatchItemVM> items)
        {
            var dict = items
                .GroupBy(x => new DateTimeOffset(x.Date.Year, x.Date.Month, 1, 0, 0, 0, TimeSpan.Zero))
                .ToDictionary(g => g.Key, g => g.Distinct(new MatchItemComparer()).ToList());

            int count = 0;
            int i = 0;
            foreach (KeyValuePair<DateTimeOffset, List<IMatchItemVM>> pair in dict)
            {
                count++;
                AFBannerPosition position = AFBannerPosition.Media;
                if (count % 2 == 0)
                    position = AFBannerPosition.Media2;

                i += pair.Value.Count;
                items.Insert(i, new MatchAFBanner(pair.Key, Guid.NewGuid().ToString(), false)
                {
                    Position = position
                });
                i++;
            }
        }

        private MatchCalendarEvent SetupEvent(IMatchItemVM matchItemVM)
        {
            return new MatchCalendarEvent(matchItemVM);
        }

        private IMatchItemVM SetupItem(Meldabex.API.Models.Match model)
        {
            var item = new MatchItemVM(model);
            // The subscription routes every button press on the item to OnItemCommandExecute.
            item.CommandHandled += OnItemCommandExecute;
            return item;
        }

        /// <summary>
        /// Dispatches an item's button press by command type. Each case runs only when its URL is
        /// present, and anything else is ignored. A tickets link is resolved through TicketsHelper,
        /// which receives this class's error handlers, and is then opened in a web screen titled
        /// with the upper-case tickets label. Broadcast and review links go through the deeplink
        /// service. The freebet and KoefUrl links open in the system browser. The settings case
        /// pushes the settings screen.
        /// </summary>
        async void OnItemCommandExecute(object sender, MatchCommandEventArgs e)
        {
            switch (e.Which)
            {
                case MatchCommandType.Tickets when e.Model != null && !e.Model.BuyTicketsUrl.IsNullOrEmpty():
                    var url = await TicketsHelper.GetTicketsUrl(e.Model.BuyTicketsUrl, OnException, OnConnectionException, true);
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, url, Resources.Menu.MenuResources.Tickets.ToUpper()));
                    break;
                case MatchCommandType.TvBroadcast when e.Model != null && !e.Model.VideoBroadcastUrl.IsNullOrEmpty():
                    DeeplinkNavigationVmService.NavigateTo(e.Model.VideoBroadcastUrl);
                    break;
                case MatchCommandType.VideoReview when e.Model != null && !e.Model.TranslationsUrl.IsNullOrEmpty():
                    DeeplinkNavigationVmService.NavigateTo(e.Model.TranslationsUrl);
                    break;
                case MatchCommandType.Winline when e.Model?.Winline?.FreebetBtn != null && !e.Model.Winline.FreebetBtn.Url.IsNullOrEmpty():
                    Browser.OpenAsync(e.Model.Winline.FreebetBtn.Url);
                    break;
                case MatchCommandType.WinlineKoef when e.Model?.Winline != null && !e.Model.Winline.KoefUrl.IsNullOrEmpty():
                    Browser.OpenAsync(e.Model.Winline.KoefUrl);
                    break;
                case MatchCommandType.Setgtings:
                    ShowViewModel<SettingsV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;
            }
        }

        private void OnCalendarCommand()
        {
            // The language decides the host prefix: Russian uses none, and any other language uses
            // "en.".
            var site = AppSettings.SettingsCulture.IsRussianLanguage() ? "" : "en.";
            Browser.OpenAsync($"https://{site}club-site.example/res/ical/ical.php?actionclass=ical&action=getcal");

            // The analytics event records iPhone and iPad as iOS, every other platform as Android,
            // and whether the language is Russian or English.
            var platform = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;
            string os;
            if (platform == PlatformType.iPhone || platform == PlatformType.iPad)
                os = "tap_button_ios";
            else
                os = "tap_button_android";

            var lang = AppSettings.SettingsCulture.IsRussianLanguage() ? "tap_button_rus" : "tap_button_eng";
            FirebaseAnalytics.SendEvent("tap_button", new Dictionary<string, string>()
            {
                { "event_name", "tap_button"},
                { "tap_button_type_app", "tap_button_sendtocalendar"},
                { "tap_button_os", os },
                { "tap_button_language", lang  }
            });
        }

        private void OnItemSelectionExecute(MatchItemVM item)
        {
            // A null item or an item without a model is ignored.
            if (item != null && item.Model != null)
                ShowViewModel<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, item.Model.Id));
        }

        /// <summary>
        /// Does nothing without a current month. Otherwise it normalises the month to day 1 at
        /// offset zero and moves one month in the chosen direction, staying put at the matching
        /// bound. For example, with _max at month 6 and the current month 6, next keeps month 6,
        /// while month 5 would move to month 7.
        /// </summary>
        private void OnMonthCommand(bool next)
        {
            if (CurrentMonthDate == null)
                return;

            DateTimeOffset value1 = CurrentMonthDate.Value;
            var date = new DateTimeOffset(new DateTime(value1.Year, value1.Month, 1), TimeSpan.Zero);

            var value2 = next ? date.AddMonths(1) : date.AddMonths(-1);

            CurrentMonthDate = date == _min && !next
                || date == _max && next
                    ? date
                    : MonthDate(value2);
        }

        private void OnDateChangedExecute(DateTimeOffset? date)
        {
            // A cleared date clears the selection and falls back to the nearest upcoming match.
            if (date == null)
            {
                SelectedItem = null;
                SelectNearestMatch();
                return;
            }

            // With no items, the selection stays unchanged. Otherwise it picks the first event
            // whose calendar day equals the date, and since Dates is newest first, that is the
            // latest match that day. If no event matches, the selection becomes null.
            if (Items.Any())
            {
                SelectedItem = Dates?.FirstOrDefault(x => (DateTimeOffset)x.Date.Date == date)?.MatchItem;
            }
        }

        private void OnSeasonSelectionChangedExecute(Category season)
        {
            // The offset is reset so the new season loads from its first page.
            // LoadOnlyMatchesContent catches its own errors, so the background task needs no try
            // block.
            _offset = 0;
            Task.Run(async () =>
            {
                Loading = true;
                await LoadOnlyMatchesContent(Title.SelectedItem.ID, Season.SelectedItem.ID);
                Loading = false;
            });
        }

        /// <summary>
        /// A team change reloads seasons before matches. The try block is needed because
        /// LoadSeasonsAndMatchesContent does not catch errors itself.
        /// </summary>
        private void OnTeamSelectionChangedExecute(Category team)
        {
            _offset = 0;
            Task.Run(async () =>
            {
                Loading = true;
                try
                {
                    await LoadSeasonsAndMatchesContent();
                }
                catch (OperationCanceledException) { }
                catch (ConnectionException ex)
                {
                    OnConnectionException(ex);
                }
                catch (Exception e)
                {
                    OnException(e);
                }
                Loading = false;
            });
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // A copy of the raw bundle data is kept in SaveBundle before the typed MatchesBundle
            // is read from it.
            SaveBundle = new MvxBundle(parameters.Data);
            var matches = parameters.ReadAs<MatchesBundle>();

            InitFromBundle(matches);
        }

        protected override Task ReloadContent()
        {
            // Clearing the API cache makes the reload fetch fresh data, and paging restarts from
            // offset 0.
            Mvx.IoCProvider.Resolve<IApiCache>().ClearCache();
            Task.Delay(500);
            _offset = 0;

            // When both frames already have items, only the matches are refetched. Otherwise the
            // whole team, season and matches chain runs again.
            if (!Title.Items.IsNullOrEmpty() && !Season.Items.IsNullOrEmpty())
                return LoadOnlyMatchesContent(Title.SelectedItem.ID, Season.SelectedItem.ID);

            return LoadFullContent();
        }

        /// <summary>
        /// Runs only while CanLoadMore is set. It reuses the current token, appends the new items
        /// to Items without adding banners, and rebuilds Dates from the whole collection.
        /// </summary>
        protected override Task LoadMoreContent()
        {
            return Task.Run(async () =>
            {
                if (CanLoadMore)
                {
                    try
                    {
                        var matches = await ApiService.LoadTeamMatches(Title.SelectedItem.ID, Season.SelectedItem.ID, _offset, COUNT, OnUnbindCTS.Token);

                        if (!matches.IsNullOrEmpty())
                        {
                            CanLoadMore = matches.Count >= COUNT;
                            _offset += matches.Count;
                            Items.AddRange(matches.Select(SetupItem).ToList());
                            Dates = Items.Select(x => SetupEvent(x)).OrderByDescending(x => x).ToList();
                        }
                        else
                            CanLoadMore = false;
                    }
                    catch (ConnectionException ex)
                    {
                        OnConnectionException(ex);
                    }
                    catch (Exception e)
                    {
                        OnException(e);
                    }
                }
            });
        }

        public override void Start()
        {
            base.Start();

            // The load is started as a background task and not awaited, so Start returns
            // immediately.
            _ = Task.Run(LoadContent);
        }

        /// <summary>
        /// Picks the first item, in Items order, dated after today's UTC midnight, so a match later
        /// today also counts. If a calendar month is set and its month number differs from that
        /// match's month, nothing is selected, and the year is not compared. When no upcoming match
        /// exists, the selection is left as it was.
        /// </summary>
        private void SelectNearestMatch()
        {
            DateTime today = DateTime.UtcNow.Date;

            var match = Items.FirstOrDefault(y => y.Date > today);

            if (match != null)
            {
                if (CurrentMonthDate != null)
                    if (CurrentMonthDate.Value.Month != match.Date.Month)
                        return;

                // Setting SelectedDate runs OnDateChangedExecute, which sets SelectedItem to the
                // match found on that day.
                SelectedDate = match.Date.Date;
            }
        }

        public void SelectDefaultMonth()
        {
            // When either bound is missing, GetStartMonth returns null. The setter then only
            // clears SelectedDate and leaves SelectedMonth unchanged.
            CurrentMonthDate = GetStartMonth(MinDate, MaxDate);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // The "view_matches" event is sent each time the view appears, not only on first load.
            Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("view_matches");
        }
    }
}
