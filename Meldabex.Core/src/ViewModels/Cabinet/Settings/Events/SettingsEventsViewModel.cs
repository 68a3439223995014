/*
 * Edits the list of notification events passed in the bundle, showing each event as a row. Tapping
 * a plain row flips its Enabled flag. Tapping a multiselect row stores it as SelectedItem and
 * publishes a message asking for a picker. Row changes arrive as SettingsEventsItemChangedMessage,
 * are copied into the matching event in _events, and then the whole list is sent to the user
 * service; after a successful send, NotificationEventsChangedMessage is published with it.
 */
namespace Meldabex.Core.ViewModels.Cabinet.Settings.Events
{
    using Meldabex.API.Services;
    using Meldabex.Core.Models.Bundles;
    using Meldabex.Core.ViewModels;
    using Meldabex.Core.ViewModels._base;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldabex.API.Models;
    using ConnectionBase.Exceptions;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Messages;
    using MvvmCross.Plugin.Messenger;
    using Meldabex.Core.Models;
    using Meldabex.Core.Resources;

    public class SettingsEventsViewModel : BasePageViewModel
    {
        /// <summary>
        /// The bundle's event list. Rows are built from it, incoming changes are written into it,
        /// and it is sent whole after every change.
        /// </summary>
        private List<NotificationEvent> _events;

        /// <summary>
        /// The token is held in a field because the MvvmCross messenger keeps subscriptions weakly
        /// by default. The subscription lasts only while this token is referenced.
        /// </summary>
        MvxSubscriptionToken _itemChangedToken;

        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
            (_selectionChangedCommand = new MvxCommand<SettingsEventsItemViewModel>(OnSelectionChangedCommand));



        private List<SettingsEventsItemViewModel> _items;
        public List<SettingsEventsItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }


        private SettingsEventsItemViewModel _selectedItem;
        public SettingsEventsItemViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        private IUserService _apiService;
        public IUserService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IUserService>());

        private IMvxMessenger _messengerService;
        public IMvxMessenger MessengerService => _messengerService ?? (_messengerService = Mvx.Resolve<IMvxMessenger>());




        public SettingsEventsViewModel()
        {
            Items = new List<SettingsEventsItemViewModel>();


            _itemChangedToken = Mvx.Resolve<IMvxMessenger>().Subscribe<SettingsEventsItemChangedMessage>(OnItemChanged);
        }

        private void InitFromBundle(SettingsEventsBundle parameters)
        {
            // Falls back to Push when the bundle has no navigation type.
            VmNavigationType = parameters.NavigationType == Models.NavigationType.None ? Models.NavigationType.Push : parameters.NavigationType;
            _events = parameters.Events;

            // Builds one row per event, in bundle order.
            Items = new List<SettingsEventsItemViewModel>(_events.Select(t => new SettingsEventsItemViewModel(t)));
        }

        private void OnItemChanged(SettingsEventsItemChangedMessage obj)
        {
            // Expects _events to hold an event with the message's Id.
            var item = _events.FirstOrDefault(p => p.Id == obj.Event.Id);

            item.Enabled = obj.Event.Enabled;
            item.Variants = obj.Event.Variants;

            // Sending runs on a worker task so the messenger callback returns immediately.
            Task.Run(SendData);
        }

        private async Task SendData()
        {
            Loading = true;

            try
            {
                // A send still in progress is signalled to cancel, so after quick successive
                // changes only the latest full list is expected to complete.
                if(OnUnbindCTS !=null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }

                OnUnbindCTS = new CancellationTokenSource();

                // The whole _events list is sent, not just the changed event.
                await ApiService.UpdateNotificationEvents(_events, OnUnbindCTS.Token);

                // Published only after the update call returns without error. Failures and
                // cancellations skip it.
                MessengerService.Publish(new NotificationEventsChangedMessage(this, _events));
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;

        }

        private void OnSelectionChangedCommand(SettingsEventsItemViewModel obj)
        {
            // Multiselect rows are not toggled here. The row is stored as SelectedItem before the
            // picker message goes out, so whoever handles that message can read which row was
            // tapped.
            if(obj.Multiselect)
            {
                SelectedItem = obj;
                MessengerService.Publish(new SettingsEventsShowPickerMessage(this));
            }
            else
            {
                obj.Enabled = !obj.Enabled;
            }
        }

        public override void Start()
        {
            base.Start();
        }

        #region BaseViewModel implementation

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);

            var baseBundle = parameters.ReadAs<SettingsEventsBundle>();

            InitFromBundle(baseBundle);
        }

        #endregion
    }
}
