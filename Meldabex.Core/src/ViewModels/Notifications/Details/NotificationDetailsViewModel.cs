/*
 * Shows the details of one notification. The incoming bundle gives the notification id, and Start
 * then loads that notification through the notifications service on a background task. The result
 * fills the date, title, HTML content and share flag on the main thread and is also kept in
 * _model, whose web URL the copy and open link commands use. A successful load publishes a message
 * asking for the notifications count to be refreshed. InitFromBundle has to run before Start,
 * because LoadContent reads _notificationID.
 */
namespace Meldabex.Core.ViewModels.Notifications.Details
{
    using System;
    using System.Threading.Tasks;
    using ConnectionBase.Exceptions;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Messages;
    using Meldabex.Core.Models;
    using Meldabex.Core.Models.Bundles;
    using Meldabex.API.Models;
    using Meldabex.API.Services;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using Xamarin.Essentials;
    using Meldabex.Core.Attributes;

    [Deeplink("notification")]
    public class NotificationDetailsViewModel : BasePageViewModel
    {
        #region Variables
        /// <summary>
        /// Stays null until a non-null notification has been loaded, so the link commands have
        /// nothing to read before then.
        /// </summary>
        private Notification _model;
        private string _notificationID;

        #endregion

        #region Commands

        IMvxCommand _goToShopCommand;
        public IMvxCommand GoToShopCommand
        {
            get { return _goToShopCommand ?? (_goToShopCommand = new MvxCommand<Notification>((obj) => { })); }
        }

        IMvxCommand _copyLinkCommand;
        public IMvxCommand CopyLinkCommand
        {
            get { return _copyLinkCommand ?? (_copyLinkCommand = new MvxCommand(OnCopyLink)); }
        }

        IMvxCommand _openLinkCommand;
        public IMvxCommand OpenLinkCommand
        {
            get { return _openLinkCommand ?? (_openLinkCommand = new MvxCommand(OnOpenLink)); }
        }

        #endregion

        #region Properties

        private string _date;
        public string Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private string _htmlContent;
        public string HtmlContent
        {
            get => _htmlContent;
            set => SetProperty(ref _htmlContent, value);
        }

        private bool _shareAvailable;
        public bool ShareAvailable
        {
            get => _shareAvailable;
            set => SetProperty(ref _shareAvailable, value);
        }

        #endregion

        #region Services
        private INotificationsService _apiService;
        protected INotificationsService ApiService =>
            _apiService ?? (_apiService = Mvx.Resolve<INotificationsService>());
        #endregion

        #region Constructors

        public NotificationDetailsViewModel()
        {

        }

        #endregion

        #region Init

        void InitFromBundle(NotificationDetailsBundle baseBundle)
        {
            // A bundle that does not name a navigation type falls back to Push.
            VmNavigationType = baseBundle.NavigationType == NavigationType.Unknown ? NavigationType.Push : baseBundle.NavigationType;
            _notificationID = baseBundle.NotificationId;
        }

        #endregion

        #region Command Actions

        void OnCopyLink()
        {
            // The empty catch swallows exceptions thrown synchronously by this call, including the
            // null reference when no notification has loaded yet.
            try { Clipboard.SetTextAsync(_model.WebUrl); } catch { }
        }

        void OnOpenLink()
        {
            try { Browser.OpenAsync(_model.WebUrl); } catch { }
        }
        #endregion

        #region Load Content

        private async Task LoadContent()
        {
            // The catch blocks below do not rethrow, so the Loading flag is always cleared at the
            // end, whether the request succeeds or fails.
            this.Loading = true;

            try
            {
                // The token comes from OnUnbindCTS, so the request is tied to the view model's
                // unbind cancellation.
                var notification = await ApiService.LoadNotificationDetails(_notificationID, this.OnUnbindCTS.Token);
                // The count message goes out right after the request succeeds, before the model is
                // applied on the main thread.
                Messenger.Publish(new NeedToUpdateNotificationsCountMessage(this));

                // Bound properties are assigned inside a main-thread block because LoadContent
                // itself runs on a thread-pool task.
                this.InvokeOnMainThread(() =>
                {
                    SetModel(notification);
                }, true);
            }
            catch (ConnectionException cex)
            {
                OnConnectionException(cex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            this.Loading = false;
        }

        private void SetModel(Notification notification)
        {
            // A null result leaves every bound property and IsEmpty as they were.
            if (notification == null)
            {
                return;
            }

            _model = notification;

            // The format gives a 24-hour time, then the two-digit day, the month abbreviation of
            // the current culture and the year, all lowercased.
            this.Date = notification.PublicationDate.ToString("HH:mm, dd MMM. yyyy").ToLowerInvariant();
            this.Title = notification.Title;
            this.HtmlContent = notification.HtmlContent;
            this.ShareAvailable = string.IsNullOrEmpty(notification.WebUrl) == false;

            // The page counts as empty when there is no HTML content, even if a title is present.
            IsEmpty = string.IsNullOrEmpty(this.HtmlContent);
        }
        #endregion

        #region Interface Implementation

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // The incoming data is kept as a new bundle in SaveBundle before the typed bundle is
            // read from it.
            this.SaveBundle = new MvxBundle(parameters.Data);

            var notifyDetailsBundle = parameters.ReadAs<NotificationDetailsBundle>();
            this.InitFromBundle(notifyDetailsBundle);
        }

        public override void Start()
        {
            base.Start();
            // The load is started without being awaited, so Start returns at once.
            Task.Run(LoadContent);
        }
        #endregion
    }
}
