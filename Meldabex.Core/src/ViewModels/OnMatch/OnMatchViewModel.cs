/*
 * Shows hints loaded from IOnMatchService and offers two actions: sharing a photo to Instagram
 * with server-provided text, and a Swarm check-in. Start fires LoadContent on a background task,
 * with HintsLoading raised for its duration. Each loaded hint gets an OnSelected callback that
 * runs SelectionChangedCommand, which leads to OnHintSelected. The hint opens either a registered
 * deeplink screen or its web URL. Connection failures and other exceptions in every action go to
 * the base handlers instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Menu;
using Meldabex.Core.ViewModels.OnMatch.Items;

namespace Meldabex.Core.ViewModels.OnMatch
{
    [Deeplink("onMatch")]
    public class OnMatchViewModel : BasePageViewModel
    {
        private IMvxCommand _photoCommand;
        private IMvxCommand _checkInCommand;
        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand PhotoCommand => _photoCommand ?? (_photoCommand = new MvxCommand(OnPhotoExecute));

        public IMvxCommand CheckInCommand =>
            _checkInCommand ?? (_checkInCommand = new MvxCommand(OnCheckInExecute));

        //Вызов диплинка
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
                                                      (_selectionChangedCommand = new MvxCommand<HintsItemVM>(OnHintSelected));

        /// <summary>
        /// Replaced as a whole rather than edited in place, because a plain List raises no change
        /// events; only SetProperty on a new instance tells bindings to refresh.
        /// </summary>
        private List<HintsItemVM> _items;

        public List<HintsItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private bool _hintsLoading;

        public bool HintsLoading
        {
            get => _hintsLoading;
            set => SetProperty(ref _hintsLoading, value);
        }

        public OnMatchViewModel()
        {
            AnalyticsName = "На матче";
            // Starts empty so bindings see a list before the first load finishes; it stays empty
            // if the server returns no hints.
            Items = new List<HintsItemVM>();
        }

        private void InitFromBundle(BaseBundle bundle)
        {
            // A bundle with no navigation type falls back to ClearAndPush.
            VmNavigationType = bundle.NavigationType == NavigationType.None
                ? NavigationType.ClearAndPush
                : bundle.NavigationType;
        }

        private void OnHintSelected(HintsItemVM item)
        {
            // The deeplink wins: when it is non-empty but not registered, nothing happens and
            // WebUrl is not tried, because of the else-if.
            if (!item.Model.Deeplink.IsNullOrEmpty())
            {
                // Only the first out value, the deeplink name, is used for lookup; the other two
                // parsed parts are discarded.
                item.Model.Deeplink.ParseDeeplink(
                    out var deeplinkName,
                    out _,
                    out _);

                var viewModelLookupService = Mvx.Resolve<IViewModelLookupService>();
                if (viewModelLookupService.IsRegisteredDeeplink(deeplinkName))
                    ShowViewModel(viewModelLookupService.ResolveDeeplink(deeplinkName));
            }
            else if (!item.Model.WebUrl.IsNullOrEmpty())
            {
                Browser.OpenAsync(item.Model.WebUrl);
            }
        }

        /// <summary>
        /// Async void because it is a command handler, so every failure has to be caught here;
        /// Loading is cleared after success or either handled exception.
        /// </summary>
        private async void OnPhotoExecute()
        {
            Loading = true;
            try
            {
                var shareModel = await Mvx.Resolve<IOnMatchService>().LoadTextForShare();

                // Checked after the await so the confirmation dialog is asked only while IsActive
                // is still true once the share text has arrived.
                if (IsActive)
                {
                    if (await UserDialogs.ConfirmAsync(GlobalResources.InstagramInstruction))
                    {
                        await Mvx.Resolve<ISocialsShareService>().TakePhotoAndPostToInstagram(shareModel.Text);
                    }
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        private void OnCheckInExecute()
        {
            try
            {
                Mvx.Resolve<ISocialsShareService>().SwarmCheckIn();
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private async Task LoadContent()
        {
            HintsLoading = true;
            try
            {
                // Null or empty results leave Items untouched, so the previous list stays on
                // screen.
                var hints = await Mvx.Resolve<IOnMatchService>().LoadHints();
                if (!hints.IsNullOrEmpty())
                {
                    Items = new List<HintsItemVM>(hints.Select(x =>
                        new HintsItemVM(x)
                        {
                            OnSelected = obj =>
                            {
                                // Each item's tap is routed back through the page command so hint
                                // navigation goes through OnHintSelected.
                                SelectionChangedCommand?.Execute(obj);
                            }
                        }));
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            HintsLoading = false;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a copy of the raw bundle data in SaveBundle before it is read as a BaseBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();
            Task.Run(LoadContent);
        }
    }
}
