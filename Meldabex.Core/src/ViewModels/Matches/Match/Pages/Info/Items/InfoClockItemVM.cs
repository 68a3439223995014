/*
 * Countdown row shown before kick-off. A one-second timer recomputes the days, hours, minutes and
 * seconds left until the match date and raises property changes for the bound view. Once the date
 * is reached, the timer is disposed and an AlarmMatchInGameMessage is published so the page
 * reloads. The full-screen command publishes a FullScreenClockMessage with this row as sender.
 */
using System;
using System.Threading;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Messages;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items {
    public class InfoClockItemVM : BaseViewModel {
        /// <summary>
        /// Created in the constructor and cleared by the tick that finds the match date reached.
        /// </summary>
        private Timer _timer;

        private IMvxCommand _fullScreenCommand;
        private bool _parallelsMatchesVisible;
        private TeamFrame _homeTeam;
        private TeamFrame _onTheRoadTeam;
        private bool _thirdSquareVisible;
        private string _days;
        private string _hours;
        private string _minutes;
        private string _seconds;

        public IMvxCommand FullScreenCommand => _fullScreenCommand ?? (_fullScreenCommand = new MvxCommand(OnFullScreenExecute));

        public DateTimeOffset Date { get; }

        public bool ParallelsMatchesVisible {
            get => _parallelsMatchesVisible;
            set => SetProperty(ref _parallelsMatchesVisible, value);
        }

        public TeamFrame HomeTeam {
            get => _homeTeam;
            set => SetProperty(ref _homeTeam, value);
        }

        public TeamFrame OnTheRoadTeam {
            get => _onTheRoadTeam;
            set => SetProperty(ref _onTheRoadTeam, value);
        }

        public bool ThirdDaySquareVisible {
            get => _thirdSquareVisible;
            set => SetProperty(ref _thirdSquareVisible, value);
        }

        public string Days {
            get => _days;
            set => SetProperty(ref _days, value);
        }

        public string Hours {
            get => _hours;
            set => SetProperty(ref _hours, value);
        }

        public string Minutes {
            get => _minutes;
            set => SetProperty(ref _minutes, value);
        }

        public string Seconds {
            get => _seconds;
            set => SetProperty(ref _seconds, value);
        }

        public InfoClockItemVM(Meldabex.API.Models.Match match) {
            HomeTeam = new TeamFrame(match.HomeTeam);
            OnTheRoadTeam = new TeamFrame(match.OnTheRoadTeam);
            Date = match.Date;

            // With a due time of 0, the first tick runs at once on a thread-pool thread, so the
            // property setters run off the UI thread.
            _timer = new Timer(OnTimerFire, null, 0, 1000);
        }

        /// <summary>
        /// Обновление по таймеру до начала матча
        /// </summary>
        private void OnTimerFire(object state) {
            if (Date > DateTimeOffset.Now) {
                var diff = Date - DateTimeOffset.Now;

                // Each part is zero-padded to two digits, but days can grow past 99: for example,
                // 123 days gives "123". That three-character case turns ThirdDaySquareVisible on.
                Days = diff.Days.ToString("00");
                Hours = diff.Hours.ToString("00");
                Minutes = diff.Minutes.ToString("00");
                Seconds = diff.Seconds.ToString("00");

                ThirdDaySquareVisible = Days.Length == 3;
            } else {
                _timer?.Dispose();
                _timer = null;

                // The page view model subscribes to this message and reloads the match when it
                // arrives.
                Mvx.Resolve<IMvxMessenger>()?.Publish(new AlarmMatchInGameMessage(this));
            }
        }

        private void OnFullScreenExecute() {
            Mvx.Resolve<IMvxMessenger>().Publish(new FullScreenClockMessage(this));
        }
    }
}
