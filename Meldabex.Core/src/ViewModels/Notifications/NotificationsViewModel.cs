/*
 * Hosts two notification lists, ActiveModel and ArchiveModel, and forwards its Start and Unbind
 * calls to both. Both lists must already be assigned by the time Start and Unbind run, because
 * those methods call into them without null checks. The copy and open link commands take the
 * Notification they act on as their parameter.
 */
namespace Meldabex.Core.ViewModels.Notifications
{
    using System;
    using Meldabex.API.Models;
    using Meldabex.API.Services;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Models;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using Xamarin.Essentials;

    public class NotificationsViewModel : BasePageViewModel
    {
        #region Commands

        IMvxCommand _copyLinkCommand;
        public IMvxCommand CopyLinkCommand {
            get =>
            _copyLinkCommand ?? (_copyLinkCommand = new MvxCommand<Notification>(new Action<Notification>(OnCopyLink)));
        }

        IMvxCommand _openLinkCommand;
        public IMvxCommand OpenLinkCommand {
            get =>
            _openLinkCommand ?? (_openLinkCommand = new MvxCommand<Notification>(new Action<Notification>(OnOpenLink)));
        }
        #endregion

        #region Properties

        private InnerNotificationViewModel _activeModel;
        public InnerNotificationViewModel ActiveModel
        {
            get => _activeModel;
            set => SetProperty(ref _activeModel, value);
        }

        private InnerNotificationViewModel _archiveModel;
        public InnerNotificationViewModel ArchiveModel
        {
            get => _archiveModel;
            set => SetProperty(ref _archiveModel, value);
        }

        #endregion

        #region Services

        private INotificationsService _apiService;
        public INotificationsService ApiService =>
            _apiService ?? (_apiService = MvvmCross.Mvx.Resolve<INotificationsService>());

        #endregion

        #region Init

        void InitFromBundle(Models.Bundles.BaseBundle baseBundle)
        {
            // A bundle that does not name a navigation type falls back to ClearAndPush.
            VmNavigationType = baseBundle.NavigationType == NavigationType.Unknown ? NavigationType.ClearAndPush : baseBundle.NavigationType;
        }
        #endregion

        #region Command Actions

        void OnCopyLink(Notification obj)
        {
            // The empty catch swallows synchronous exceptions, including the null reference thrown
            // for a null parameter.
            try { Clipboard.SetTextAsync(obj.WebUrl); } catch { }
        }

        void OnOpenLink(Notification obj)
        {
            try { Browser.OpenAsync(obj.WebUrl); } catch { }
        }
        #endregion

        #region Interface Implementation

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // The incoming data is kept as a new bundle in SaveBundle before the typed BaseBundle
            // is read from it.
            this.SaveBundle = new MvxBundle(parameters.Data);

            var baseBundle = parameters.ReadAs<Models.Bundles.BaseBundle>();
            this.InitFromBundle(baseBundle);
        }

        public override void Start()
        {
            base.Start();

            // Each list starts its own first-page load in the background.
            ActiveModel.Start();
            ArchiveModel.Start();
        }

        public override void Unbind()
        {
            // Both lists are unbound before the base unbind runs.
            ActiveModel.Unbind();
            ArchiveModel.Unbind();

            base.Unbind();
        }
        #endregion
    }
}
