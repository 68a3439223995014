/*
 * Builds and refreshes the information page of one match as a single list of row view models.
 * LoadContent assembles the score, time and link-button rows, then adds either a countdown and
 * parallel matches or a timeline and event list, depending on status, and swaps the whole list in
 * at once. While the match is live, a 30-second timer calls ReloadContent, which fetches the match
 * again and rebuilds the list. The countdown's kick-off message triggers the same reload.
 * Selecting a row opens a link or another match, and the time row's toggle inserts or removes
 * detail rows in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static System.StringExtentionsMethods;
using static System.SystemExtentionsMethods;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches.Match.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Messages;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info {
    /// <summary>
    /// Вью-модель страницы с информацией о матче
    /// </summary>
    public class MatchInfoPageViewModel : RefreshViewModel, IMatchPageViewModel {
        /// <summary>
        /// Tracks whether the detail rows are currently in Items. ToggleExpandedItems flips it, and
        /// LoadContent resets it when the rebuilt list replaces those rows.
        /// </summary>
        private bool _expanded;

        /// <summary>
        /// Таймер обновления информации о матче (чтобы следить за live-событиями)
        /// </summary>
        private Timer _inGameTimer;

        private IMvxCommand _selectionChangedCommand;

        private MvxObservableCollection<BaseViewModel> _items;
        /// <summary>
        /// Subscription to the countdown's kick-off message, kept so Unbind can unsubscribe it.
        /// </summary>
        private MvxSubscriptionToken _clockToken;

        /// <summary>
        /// Set right after Start queues the first load, not when that load finishes.
        /// </summary>
        private bool _started;

        #region Services

        private readonly IMatchesService _apiService;
        private IDeeplinkNavigationVmService _deeplinkNavigationVmService;

        #endregion Services

        #region Properties

        /// <summary>
        /// Обработчик нажатия на конкретные элементы из списка
        /// </summary>
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<BaseViewModel>(OnItemSelected));

        /// <summary>
        /// Модель матча
        /// </summary>
        public Meldabex.API.Models.Match Model { get; private set; }

        /// <summary>
        /// Тип страницы информации о результате матча
        /// </summary>
        public MatchPageType Type => MatchPageType.Information;

        /// <summary>
        /// Результат матча
        /// </summary>
        public MvxObservableCollection<BaseViewModel> Items {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public bool Started => _started;

        public IDeeplinkNavigationVmService DeeplinkNavigationVmService => _deeplinkNavigationVmService
            ?? (_deeplinkNavigationVmService = Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>());

        #endregion Properties

        public MatchInfoPageViewModel(IMatchesService apiService, Meldabex.API.Models.Match model) {
            Model = model;
            // A match whose start time has passed but is still reported as not started is treated
            // as live, so the update timer starts at once.
            if (Model.Date < DateTimeOffset.Now && Model.Status == MatchStatus.NotStarted)
                Model.Status = MatchStatus.Live;

            if (Model.Status == MatchStatus.Live)
                StartUpdateTimer();

            // Created empty here; LoadContent only replaces its contents through SwitchTo and
            // keeps this instance.
            Items = new MvxObservableCollection<BaseViewModel>();

            _apiService = apiService;
        }

        #region Timers

        /// <summary>Таймер обновления</summary>
        private void StartUpdateTimer() {
            // Keeps a single timer. ReloadContent clears the field first, so its finally block can
            // start a fresh one.
            if (_inGameTimer != null)
                return;

            // The first tick comes after 30 seconds and then every 30 seconds. Each tick runs
            // ReloadContent on the thread pool, which disposes this timer and restarts it only
            // while the match is live.
            _inGameTimer = new Timer(timer => {
                                         Task.Run(ReloadContent);
                                     },
                                     null,
                                     30 * 1000,
                                     30 * 1000);
        }

        #endregion Timers

        #region Loading

        private async Task LoadContent() {
            // Loading stays true for the whole build, which makes ReloadContent return at once
            // while a load is running.
            Loading = true;

            // Rows are gathered in a separate collection and swapped in at the end, so the bound
            // list changes once rather than row by row.
            var dataSource = new MvxObservableCollection<BaseViewModel> {
                                                                            new InfoScoreItemVM(Model)
                                                                        };

            var timeItem = new InfoTimeItemVM(Model.Date);
            // Links the time row's toggle to ToggleExpandedItems, which edits Items directly.
            timeItem.CommandHandled += ToggleExpandedItems;

            dataSource.Add(timeItem);

            // Если ожидается матч, то добавляем возможность покупки билета
            if (Model.Status == MatchStatus.NotStarted && !Model.BuyTicketsUrl.IsNullOrEmpty())
                dataSource.Add(new InfoButtonItemVM(MatchesResources.Tickets, InfoButtonType.Tickets));

            // Link buttons appear only for non-empty URLs, in the order tickets, radio,
            // translations, TV. OnItemSelected opens the URL that matches the button's Type.
            if (!Model.RadioBroadcastUrl.IsNullOrEmpty())
                dataSource.Add(new InfoButtonItemVM(MatchesResources.Radio, InfoButtonType.Radio));

            if (!Model.TranslationsUrl.IsNullOrEmpty())
                dataSource.Add(new InfoButtonItemVM(MatchesResources.Translations, InfoButtonType.Translations));

            if (!Model.VideoBroadcastUrl.IsNullOrEmpty())
                dataSource.Add(new InfoButtonItemVM(MatchesResources.TV, InfoButtonType.TV));

            if (Model.Status == MatchStatus.NotStarted) {
                InfoClockItemVM clockItem = null;

                // TimeSpan.Days counts whole days, so a match 99 days and 23 hours away gets a
                // countdown and one 100 days away does not. Adding a clock also adds a kick-off
                // subscription.
                if ((Model.Date - DateTimeOffset.Now).Days < 100) {
                    clockItem = new InfoClockItemVM(Model);

                    dataSource.Add(clockItem);
                    _clockToken = Messenger.Subscribe<AlarmMatchInGameMessage>(OnMatchInGameMessageRecieved);
                }

                try {
                    // The request uses OnUnbindCTS, so unbinding the page cancels it.
                    var parallelsMatches = await _apiService.LoadParallelsMatches(Model.Id, OnUnbindCTS.Token);
                    if (clockItem != null)
                        clockItem.ParallelsMatchesVisible = (parallelsMatches?.Count ?? 0) > 0;

                    dataSource.AddRange(parallelsMatches.Select(SetupParallelsMatchItem).ToList());
                } catch (ConnectionException e) {
                    OnConnectionException(e);
                } catch (Exception e) {
                    OnException(e);
                }
            } else {
                try {
                    // Live and finished matches show the timeline and event list instead of a
                    // countdown.
                    var data = await _apiService.LoadMatchEvents(Model.Id, OnUnbindCTS.Token);
                    if (!data.IsNullOrEmpty()) {
                        // Only a finished match passes its latest event to the timeline, and live
                        // matches pass null. For example, events at minutes 10, 90 and 45 give the
                        // one at 90.
                        var lastEvnet = Model.Status == MatchStatus.Finished
                                            ? data.OrderBy(x => x.Minute)?.LastOrDefault()
                                            : null;

                        // The timeline receives only events flagged ShowOnTimeline, while the list
                        // below receives every event in the order returned.
                        dataSource.Add(new InfoTimelineItemVM(Model, data?.Where(x => x.ShowOnTimeline) ?? new List<Event>(), lastEvnet));

                        dataSource.Add(new InfoEventsItemVM(data.Select(SetupEventItem).ToList()));
                    }
                } catch (ConnectionException e) {
                    OnConnectionException(e);
                } catch (Exception e) {
                    OnException(e);
                }
            }

            // The whole list is replaced in one step, so expanded info rows are dropped on each
            // reload and the expanded flag is reset to match.
            _expanded = false;
            // SwitchTo replaces the contents of the existing collection, so bindings to Items stay
            // attached.
            Items.SwitchTo(dataSource);

            Loading = false;
        }

        #endregion Loading

        #region Async

        private MatchItemVM SetupParallelsMatchItem(Meldabex.API.Models.Match model) {
            return new MatchItemVM(model);
        }

        private EventItemVM SetupEventItem(Event model) {
            return new EventItemVM(model);
        }

        #endregion Async

        #region Commmands

        #region Command interactions

        /// <summary>
        /// Раскрытие/закрытие информационных элементов
        /// </summary>
        private void ToggleExpandedItems(object sender, EventArgs e) {
            // Detail rows are removed by deleting at the first one's index once per row, which
            // relies on their having been inserted as one contiguous block above the time row.
            // Index 0 is skipped; in a built list the score row sits there.
            if (_expanded) {
                // Убираем из списка информационные элементы
                var infoItems = Items.Where(x => x is InfoKeyValueItemVM).ToList();

                var time = Items.FirstOrDefault(x => x is InfoKeyValueItemVM);
                if (time == null)
                    return;

                var index = Items.IndexOf(time);
                if (index > 0)
                    for (var i = 0; i < infoItems.Count; i++)
                        Items.RemoveAt(index);
            } else {
                // Добавление раскрывающихся информационных элементов в список
                var time = Items.FirstOrDefault(x => x is InfoTimeItemVM);
                if (time == null)
                    return;

                // Each insert goes at the time row's original index and pushes earlier inserts
                // down. With all three fields set and the time row at 1, the final order is
                // tournament, tour, place, then the time row at 4.
                var index = Items.IndexOf(time);
                if (!Model.Stadium.IsNullOrEmpty())
                    Items.Insert(index, new InfoKeyValueItemVM(MatchesResources.Place, Model.Stadium));

                if (!Model.Tour.IsNullOrEmpty())
                    Items.Insert(index, new InfoKeyValueItemVM(MatchesResources.Tour, Model.Tour));

                if (!Model.TournamentName.IsNullOrEmpty())
                    Items.Insert(index, new InfoKeyValueItemVM(MatchesResources.TournamentName, Model.TournamentName));
            }

            // The flag flips even when all three fields were empty and nothing was inserted; only
            // the early returns leave it unchanged.
            _expanded = !_expanded;
        }

        /// <summary>
        /// Reloads when the countdown reports kick-off, so the page moves from countdown to live
        /// content.
        /// </summary>
        private async void OnMatchInGameMessageRecieved(AlarmMatchInGameMessage msg) {
            if (Model == null)
                return;

            await ReloadContent();
        }

        private void OnItemSelected(BaseViewModel item) {
            // A parallel match opens as a new MatchViewModel by its id; button rows dispatch on
            // Type to the stored URL.
            if (item is MatchItemVM)
                ShowViewModel<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, (item as MatchItemVM).Model.Id));

            if (item is InfoButtonItemVM)
                switch ((item as InfoButtonItemVM).Type) {
                    case InfoButtonType.Tickets:
                        // Browser.OpenAsync is not awaited, so selection returns before the
                        // browser opens.
                        Browser.OpenAsync(Model.BuyTicketsUrl);
                        break;

                    case InfoButtonType.Translations:
                        Browser.OpenAsync(Model.TranslationsUrl);
                        break;

                    case InfoButtonType.TV:
                        // TV links go through the deeplink service, resolved from the IoC
                        // container on first use, instead of the external browser.
                        if (string.IsNullOrEmpty(Model.VideoBroadcastUrl))
                            break;
                        DeeplinkNavigationVmService.NavigateTo(Model.VideoBroadcastUrl);
                        break;

                    case InfoButtonType.Radio:
                        Browser.OpenAsync(Model.RadioBroadcastUrl);
                        break;
                }
        }

        #endregion Command interactions

        #region Others

        /// <summary>
        /// Обновление данных о матче (live-events, счет, и т.д.)
        /// </summary>
        protected override Task ReloadContent() {
            // A reload requested while a load or reload is running is dropped, and an already
            // completed task is returned.
            if (Loading || Reloading)
                return Task.FromResult(string.Empty);

            return Task.Run(async () => {
                // Stopping the live timer first means no tick fires during the fetch and rebuild.
                if (_inGameTimer != null) {
                    _inGameTimer.Dispose();
                    _inGameTimer = null;
                }

                try {
                    // The refreshed model replaces Model before the list is rebuilt, and the same
                    // past-start rule as in the constructor turns a not-started match live.
                    Model = await _apiService.LoadMatchInfo(Model.Id, OnUnbindCTS.Token);

                    if (Model.Date < DateTimeOffset.Now && Model.Status == MatchStatus.NotStarted)
                        Model.Status = MatchStatus.Live;

                    await LoadContent();
                } catch (ConnectionException e) {
                    OnConnectionException(e);
                } catch (Exception e) {
                    OnException(e);
                } finally {
                    // Runs after failures too, so a live match keeps polling every 30 seconds even
                    // when a fetch throws, unless the page has been unbound.
                    if (Model?.Status == MatchStatus.Live && OnUnbindCTS?.IsCancellationRequested == false)
                        StartUpdateTimer();
                }
            });
        }

        protected override Task LoadMoreContent() {
            // Returns null rather than a task, so this page has no further content to load.
            return null;
        }

        #endregion Others

        #endregion Commmands

        #region Lifecycle

        public override void Start() {
            base.Start();

            // The first load runs on the thread pool without being awaited.
            Task.Run(LoadContent);

            _started = true;
        }

        public override void Unbind() {
            // Dropping the kick-off subscription and the live timer here stops either from
            // triggering a reload after unbinding.
            if (_clockToken != null) {
                Messenger.Unsubscribe<AlarmMatchInGameMessage>(_clockToken);
                _clockToken = null;
            }

            if (_inGameTimer != null) {
                _inGameTimer.Dispose();
                _inGameTimer = null;
            }

            base.Unbind();
        }

        #endregion Lifecycle
    }
}
