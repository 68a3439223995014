/*
 * Extends the closest-match card for matches still to be played or in progress. It adds a live
 * clock, action buttons, a ticket entry and betting odds. SetTimeState turns the match status and
 * live timing into the TimeState text. The clock counts from the server-corrected start time and
 * is clamped to the bounds of the current period. SetMatchInfo supplies extra info that replaces
 * the tour style and splits the buttons into stadium buttons and the single ticket button. The
 * commands created in the constructor either navigate inside the app through the navigation or
 * deeplink service, or open URLs in the system browser.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Web;

namespace Meldabex.Core.ViewModels.Main.Items.ClosestMatch
{
    public abstract class BaseNotFinishedClosestMatchItemVm : BaseClosestMatchItemVm
    {
        private MatchButton _ticketButtonModel;
        private List<ClosestMatchButtonItemVm> _buttons;
        private SecondButtonType _secondaryButtonType;
        /// <summary>
        /// Protected so subclasses can read or write the time text without raising a change for
        /// HasStadiumButtons.
        /// </summary>
        protected string _timeState;

        public BaseNotFinishedClosestMatchItemVm(IDeeplinkNavigationVmService deeplinkNavigationVmService,
            ISessionService sessionService) : base(deeplinkNavigationVmService, sessionService)
        {
            FreebetCommand = new MvxCommand(DoFreebet);
            YourTicketsCommand = new MvxAsyncCommand(DoYourTickets);
            SecondaryButtonCmd = new MvxCommand(OnSecondaryButton);
            // The tapped list item is unwrapped to its MatchButton before the tap is handled.
            ButtonSelectionChangedCmd = new MvxCommand<ClosestMatchButtonItemVm>(t => { OnMatchButtonTap(t.Model); });
            FreebetButtonCmd = new MvxCommand(OnFreebetButtonCmd);
            KoefButtonCmd = new MvxCommand(OnKoefButtonCmd);
        }

        /// <summary>
        /// This is a plain field wrapper with no change notification. SetButtons sets it to the
        /// YourOrders button or to null.
        /// </summary>
        protected MatchButton TicketButtonModel
        {
            get => _ticketButtonModel;
            set => _ticketButtonModel = value;
        }

        public List<ClosestMatchButtonItemVm> Buttons
        {
            get => _buttons;
            set
            {
                SetProperty(ref _buttons, value);
                // HasStadiumButtons is derived from this list, so bindings are told to re-read it.
                RaisePropertyChanged(() => HasStadiumButtons);
            }
        }

        /// <summary>
        /// True when at least one button other than YourOrders exists. It is false when the list is
        /// null or empty.
        /// </summary>
        public bool HasStadiumButtons => Buttons?.Any(b => b.ButtonType != MatchButtonType.YourOrders) ?? false;

        public ClosestMatchInfo MatchInfoModel { get; private set; }

        public SecondButtonType SecondaryButtonType
        {
            get => _secondaryButtonType;
            set => SetProperty(ref _secondaryButtonType, value);
        }

        public IMvxCommand<ClosestMatchButtonItemVm> ButtonSelectionChangedCmd { get; }

        public IMvxCommand SecondaryButtonCmd { get; }

        public IMvxCommand TicketsButtonCmd { get; }

        /// <summary>
        /// This reads the raw buttons in MatchInfoModel, not the Buttons list, because SetButtons
        /// drops YourOrders from that list.
        /// </summary>
        public bool HasTicket =>
            MatchInfoModel?.Buttons
                ?.Any(b => b.ButtonType == MatchButtonType.YourOrders) ?? false;

        public string YourTicketsTitle => MatchInfoModel?.Buttons
            ?.FirstOrDefault(b => b.ButtonType == MatchButtonType.YourOrders)
            ?.Name;

        /// <summary>
        /// Requires MatchModel to be set. It also reads the stored status, not the status implied
        /// by live timing.
        /// </summary>
        public bool ShowWinlineTranslation => MatchModel.Winline != null && MatchModel.Status == MatchStatus.InProgress;

        public string TimeState
        {
            get => _timeState;
            set
            {
                if (!SetProperty(ref _timeState, value)) return;
                RaisePropertyChanged(() => HasStadiumButtons);
            }
        }

        public IMvxAsyncCommand YourTicketsCommand { get; }

        /// <summary>
        /// MatchTimeModel is stored before the text is computed. The time-string change is raised
        /// afterwards so both bound texts update.
        /// </summary>
        public void SetTimeState(Match model, MatchTime matchTime)
        {
            MatchTimeModel = matchTime;
            TimeState = CurrentMatchTimeState(model, matchTime);
            RaisePropertyChanged("MatchTimeString");
        }

        protected string CurrentMatchTimeState(Match model, MatchTime matchTime)
        {
            // Before kickoff, after the final whistle, or when there is no live timing, the card
            // shows the kickoff time or the finished label instead of a running clock.
            if (matchTime is null || model.Status != MatchStatus.InProgress) return GetMatchTime(model);

            switch (matchTime.TimeType)
            {
                case TimeType.Unknown:
                    return GetMatchTime(model);

                case TimeType.FirstHalf:
                    // The elapsed time is clamped to 0–45 minutes. Thirty minutes and five seconds
                    // shows as "30:05", and anything past 45 shows "45:00".
                    return GetTimeString(
                        from: TimeSpan.FromMinutes(0),
                        to: TimeSpan.FromMinutes(45),
                        actualTime: GetCurrentMatchDuration(matchTime));

                case TimeType.HalfTime:
                    // The same 45-minute window is shifted by 45 minutes, so 10 minutes into this
                    // period shows as "55:00".
                    return GetTimeString(
                        from: TimeSpan.FromMinutes(0),
                        to: TimeSpan.FromMinutes(45),
                        actualTime: GetCurrentMatchDuration(matchTime),
                        startMin: 45);

                case TimeType.ExtraFirstHalf:
                    // This window lasts 15 minutes and starts at 90. Seven and a half minutes
                    // shows "97:30", and 20 minutes is clamped to 15, so it shows "105:00".
                    return GetTimeString(
                        from: TimeSpan.FromMinutes(0),
                        to: TimeSpan.FromMinutes(15),
                        actualTime: GetCurrentMatchDuration(matchTime),
                        startMin: 90);

                case TimeType.ExtraHalfTime:
                    return GetTimeString(
                        from: TimeSpan.FromMinutes(0),
                        to: TimeSpan.FromMinutes(15),
                        actualTime: GetCurrentMatchDuration(matchTime),
                        startMin: 105);

                case TimeType.Penalty:
                    return MatchesResources.Penalty.ToUpper();

                case TimeType.Ended:
                    return MatchesResources.Finished.ToUpper();

                default:
                    // Any time type not listed above shows a placeholder clock.
                    return "--:--";
            }
        }

        /// <summary>
        /// A kickoff at exactly midnight is treated as an unknown time and gives an empty string.
        /// </summary>
        private string GetMatchTime(Match model)
        {
            if (model.Status == MatchStatus.Finished) return MatchesResources.Finished.ToUpper();
            if (model.Date.Hour != 0 || model.Date.Minute != 0) return model.Date.ToString("HH:mm");
            return string.Empty;
        }

        /// <summary>
        /// The elapsed time is clamped to the range from..to, and then startMin is added so the
        /// clock continues from the period's starting minute.
        /// </summary>
        private string GetTimeString(TimeSpan from, TimeSpan to, TimeSpan actualTime, int startMin = 0)
        {
            string FormatTime(TimeSpan time)
            {
                var format = "{0:D2}:{1:D2}";
                if (time.TotalMinutes >= 100) format = "{0:D3}:{1:D2}";
                // Minutes come from TotalMinutes, so they never wrap at an hour. For example, 105
                // minutes prints as "105:00". Seconds are always two digits.
                return string.Format(format, (int) time.TotalMinutes, time.Seconds);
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
        /// Server time is local time plus the stored server offset. Elapsed time is server time
        /// minus the start time, with a negative result clamped to zero. Without a known offset the
        /// result is zero, so the clock shows the period's starting minute.
        /// </summary>
        private TimeSpan GetCurrentMatchDuration(MatchTime matchTime)
        {
            if (MainViewModel.ServerTimeDiff.HasValue)
            {
                var res = DateTime.Now.Add(MainViewModel.ServerTimeDiff.Value).Subtract(matchTime.Start);
                if (res.TotalSeconds > 0) return res;

                return new TimeSpan(0, 0, 0);
            }

            return new TimeSpan(0, 0, 0);
        }

        private async Task DoYourTickets(CancellationToken arg)
        {
            // The session service is resolved from the container here, not taken from the
            // SessionService property. A live session opens the cabinet, and any other state opens
            // the auth screen.
            if (Mvx.IoCProvider.Resolve<ISessionService>().Alive)
                await NavigationService.Navigate<CabinetV2ViewModel>();
            else
                await NavigationService.Navigate<Auth.AuthV2ViewModel>();
        }

        #region WINLINE

        /// <summary>
        /// Every odds and freebet member below reads MatchModel directly, so SetMatchModel must
        /// have run first.
        /// </summary>
        public virtual bool IsWinlineKoefVisible => MatchModel.Winline != null;

        public string Koef1Label => MatchesResources.WinlineKoef1;
        public string Koef1Value => MatchModel.Winline?.Koef1;

        public string Koef2Label => MatchesResources.WinlineKoef3;
        public string Koef2Value => MatchModel.Winline?.Koef2;

        public string Koef3Label => MatchesResources.WinlineKoef2;
        public string Koef3Value => MatchModel.Winline?.Koef3;

        public string FreebetTitle => MatchModel.Winline?.FreebetBtn?.Title?.ToUpper();
        public string FreebetIcon => MatchModel.Winline?.FreebetBtn?.Icon;

        public IMvxCommand FreebetCommand { get; }

        public IMvxCommand FreebetButtonCmd { get; }

        public IMvxCommand KoefButtonCmd { get; }


        /// <summary>
        /// Nothing happens when the match has no betting info, no freebet button or no URL.
        /// </summary>
        private void DoFreebet()
        {
            if (MatchModel.Winline?.FreebetBtn?.Url != null)
            {
                Browser.OpenAsync(MatchModel.Winline.FreebetBtn.Url);
            }
        }

        #endregion

        /// <summary>
        /// The action depends on SecondaryButtonType. BuyTickets pushes an in-app web page with the
        /// ticket URL, and Translation opens the broadcast URL in the browser. Empty URLs and other
        /// types do nothing.
        /// </summary>
        private void OnSecondaryButton()
        {
            if (MatchModel == null)
                return;
            switch (SecondaryButtonType)
            {
                case SecondButtonType.BuyTickets:
                    if (!MatchModel.BuyTicketsUrl.IsNullOrEmpty())
                        NavigationService.Navigate<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                            MatchModel.BuyTicketsUrl, MenuResources.Tickets.ToUpper()));
                    break;
                case SecondButtonType.Translation:
                    if (!MatchModel.VideoBroadcastUrl.IsNullOrEmpty())
                        Browser.OpenAsync(MatchModel.VideoBroadcastUrl);
                    break;
            }
        }

        private void OnMatchButtonTap(MatchButton button)
        {
            // The ticket button always opens the cabinet, with no session check. That differs from
            // DoYourTickets.
            if (button.ButtonType == MatchButtonType.YourOrders)
            {
                NavigationService.Navigate<CabinetV2ViewModel>();
                return;
            }

            var deeplink = button?.Ref;
            // Buttons without a deeplink do nothing when tapped.
            if (!deeplink.IsNullOrEmtpy())
            {
                DeeplinkNavigationVmService.NavigateTo(deeplink);
            }
        }

        private void OnFreebetButtonCmd()
        {
            if (MatchModel.Winline?.FreebetBtn?.Url != null)
            {
                Browser.OpenAsync(MatchModel.Winline.FreebetBtn.Url);
            }
        }

        /// <summary>
        /// Opens the odds page in the browser when the match's betting info has a URL.
        /// </summary>
        private void OnKoefButtonCmd()
        {
            if (MatchModel.Winline?.KoefUrl != null)
            {
                Browser.OpenAsync(MatchModel.Winline.KoefUrl);
            }
        }

        public void SetMatchInfo(ClosestMatchInfo matchInfo)
        {
            MatchInfoModel = matchInfo;
            // Unknown, Gold and Ucl all map to Unknown, and any other style is kept. This
            // overwrites the TourStyle set by SetMatchModel, so the order of the two calls decides
            // the final style.
            TourStyle = IsCommonTourStyle(matchInfo.TourStyle) ? TourStyle.Unknown : matchInfo.TourStyle;
            SetButtons(matchInfo.Buttons);
        }

        private bool IsCommonTourStyle(TourStyle tourStyle)
        {
            var tourStyles = new[] {TourStyle.Unknown, TourStyle.Gold, TourStyle.Ucl};

            return tourStyles.Contains(tourStyle);
        }

        private void SetButtons(MatchButton[] btns)
        {
            // A null or empty array clears the stadium buttons and the ticket button. Buttons is
            // set to a new empty list, never to null.
            if (btns.IsNullOrEmpty())
            {
                Buttons = new List<ClosestMatchButtonItemVm>();
                TicketButtonModel = null;
                return;
            }

            // Stadium buttons keep the server order and leave out every YourOrders entry. Only the
            // first YourOrders entry becomes the ticket button.
            Buttons = btns
                .Where(t => t.ButtonType != MatchButtonType.YourOrders)
                .Select(b => new ClosestMatchButtonItemVm(b))
                .ToList();

            TicketButtonModel = btns
                .FirstOrDefault(t => t.ButtonType == MatchButtonType.YourOrders);
        }
    }
}
