/*
 * Shows one notification row and can mark it read automatically once it has been visible long
 * enough. The constructor copies the display fields from the model. When appearance tracking is
 * on, the start-displaying command arms a one-shot timer of one second for an unread item, and the
 * stop-displaying command disarms it. The _notifyTimer field is swapped atomically, so exactly one
 * of the stop handler and the timer callback takes the timer and disposes it. When the callback
 * wins, the server is told that the notification was read.
 */
namespace Meldabex.Core.ViewModels.Notifications
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldabex.API.Models;
    using Meldabex.API.Services;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Messages;
    using Meldabex.Core.Models;
    using MvvmCross.Plugin.Messenger;
    using MvvmCross;
    using Meldabex.Core.Services;
    using Meldabex.Core.Models.Bundles;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using Xamarin.Essentials;

    public class NotificationItemViewModel : MvxViewModel, IAdFoxViewModel
    {
        private bool _trackAppearance;
        /// <summary>
        /// Set only after the server has accepted the read report.
        /// </summary>
        private bool _didNotifyOnAppear;
        /// <summary>
        /// Holds the one pending timer, or null when none is armed.
        /// </summary>
        private Timer _notifyTimer;

        IMvxCommand _shareCommand;
        public IMvxCommand ShareCommand
        {
            get
            {
                return _shareCommand ?? (_shareCommand = new MvxCommand(OnShareExecute));
            }
        }

        public Notification Model { get; private set; }

        public NotificationItemViewModel(Notification model, bool trackAppearance)
        {
            this.Model = model;

            Title = model.Title;
            Date = model.PublicationDate.ToPrettyDateString(false);   
            Image = model.PreviewPhotoUrl;
            ShareAvailable = string.IsNullOrEmpty(model.WebUrl) == false;

            _trackAppearance = trackAppearance;
            _notifyTimer = null;

            // When tracking is off, the item always shows as read.
            HasRead = trackAppearance ? model.Read : true;
        }

        private void OnShareExecute()
        {
            // Sharing only publishes a message carrying the model, and the message's subscribers
            // handle it.
            Mvx.Resolve<IMvxMessenger>().Publish(new NotificationsShowActionSheetMessage(this, Model));
        }

        #region IAdFoxViewModel

        #region ShowDetailsCommand

        IMvxCommand _startDisplayingCommand;
        public IMvxCommand StartDisplayingCommand
        {
            get
            {
                return _startDisplayingCommand ?? (_startDisplayingCommand = new MvxCommand(OnStartDisplaying));
            }
        }

        IMvxCommand _stopDisplayingCommand;
        public IMvxCommand StopDisplayingCommand
        {
            get
            {
                return _stopDisplayingCommand ?? (_stopDisplayingCommand = new MvxCommand(OnStopDisplaying));
            }
        }

        private void OnStartDisplaying()
        {
            if (_trackAppearance == false)
            {
                return;
            }

            // The timer is armed only for an item that is unread, has not been reported yet and
            // has no pending timer, so repeated start calls do not stack timers.
            if (this.HasRead == false && _didNotifyOnAppear == false && _notifyTimer == null)
            {
                // The Timer constructor that takes only a callback passes the timer itself as the
                // callback state, which the callback relies on.
                var timer = new Timer(AppearanceTimerCallback);
                _notifyTimer = timer;
                // A due time of 1000 ms with an infinite period makes the timer fire once.
                timer.Change(1000, Timeout.Infinite);
            }
        }

        private void OnStopDisplaying()
        {
            if (_trackAppearance == false)
            {
                return;
            }

            // The exchange takes the timer out of the field, so a callback that fires at the same
            // moment finds the field changed and does nothing.
            var timer = Interlocked.Exchange(ref _notifyTimer, null);
            if (timer != null)
            {
                timer.Dispose();
            }
        }

        private void AppearanceTimerCallback(object state)
        {
            var timer = (Timer)state;
            // The callback proceeds only if this timer is still the pending one, so an item hidden
            // within the second is never reported.
            if (Interlocked.CompareExchange(ref _notifyTimer, null, timer) == timer)
            {
                timer.Dispose();

                Task.Run(() =>
                {
                    return NotifyServerOnRead();
                });
            }
        }

        // Оповешает API, что сообщение прочитано юзером
        private async Task NotifyServerOnRead()
        {
            try
            {
                // HasRead is set before the request and stays true if the request fails. Because
                // it is true, OnStartDisplaying will not arm a timer again, so a failed report is
                // not retried by this item.
                HasRead = true;

                var apiService = Mvx.Resolve<INotificationsService>();
                await apiService.NotificationHasBeenRead(Model.Id);
                Mvx.Resolve<IMvxMessenger>().Publish(new NeedToUpdateNotificationsCountMessage(this));
                _didNotifyOnAppear = true;
            }
            catch (Exception)
            {
                // Ошибку присылать не надо.
            }
        }

        #endregion

        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        string _image;
        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        string _date;
        public string Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        /// <summary>
        /// A notification row always reports the Content item type.
        /// </summary>
        public AFItemType ItemType => AFItemType.Content;

        bool _shareAvailable;
        public bool ShareAvailable
        {
            get => _shareAvailable;
            set => SetProperty(ref _shareAvailable, value);
        }

        bool _hasRead;
        public bool HasRead
        {
            get => _hasRead;
            set => SetProperty(ref _hasRead, value);
        }

        #endregion
    }
}
