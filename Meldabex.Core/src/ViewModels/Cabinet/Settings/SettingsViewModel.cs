/*
 * Backs the cabinet settings screen. Start runs LoadContent in the background: it fetches merged
 * orders for the subscription and card numbers, publishes the notification events, then fills the
 * profile from the session user through SetData. UserChangedMessage and
 * NotificationEventsChangedMessage refresh the same state until Unbind disposes the subscriptions.
 * The push, e-mail and SMS toggles write into the shared _user and send it through SendUser.
 * Loading content, sending the user, uploading a photo and connecting a social account all run
 * under OnUnbindCTS, which SendUser and LoadContent cancel and replace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using ConnectionBase.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;
using Meldabex.API.Services;
using Meldabex.API.Services.ApiCache;
using Meldabex.Core.Messages;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Models.PresentationHints;
using Meldabex.Core.Resources.Cabinet;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.ChangePassword;
using Meldabex.Core.ViewModels.Cabinet.EditProfile;
using Meldabex.Core.ViewModels.Cabinet.Settings.Events;

namespace Meldabex.Core.ViewModels.Cabinet.Settings
{
    public class SettingsViewModel : BasePageViewModel
    {
        /// <summary>
        /// Last list received by OnNotificationEventsChangedMessage. It is null until the first
        /// message, which OnEventsCmd checks.
        /// </summary>
        private List<NotificationEvent> _notificationEvents;
        /// <summary>
        /// Kept so Unbind can dispose both subscriptions. Holding the token also keeps the
        /// messenger subscription alive.
        /// </summary>
        private MvxSubscriptionToken _notificationEventsToken;
        private MvxSubscriptionToken _userChangedToken;
        /// <summary>
        /// Shared user object: the toggle setters change its flags, SendUser sends it, and SetData
        /// replaces it.
        /// </summary>
        private User _user;
        private TicketsOrdersModel _mergedOrders;

        #region Commands

        private IMvxCommand _changeFotoCmd;
        public IMvxCommand ChangeFotoCmd => _changeFotoCmd ?? (_changeFotoCmd = new MvxCommand<byte[]>(OnPhotoChangeExecute));

        private IMvxCommand _editPersonalDataCmd;
        public IMvxCommand EditPersonalDataCmd => _editPersonalDataCmd ?? (_editPersonalDataCmd = new MvxCommand<PersonalDataTypes>(obj =>
        {
            // Phone and Email requests are ignored here, as is any request made before a user has
            // been loaded.
            if (_user != null && obj != PersonalDataTypes.Phone && obj != PersonalDataTypes.Email)
                ShowViewModel<EditProfileViewModel>(new EditProfileBundle(obj, _user, Models.NavigationType.PresentModal));
        }));

        private IMvxCommand _toggleAgreementCommand;
        /// <summary>
        /// Flips the value through the property, so the setter decides whether SendUser runs. Other
        /// data types do nothing.
        /// </summary>
        public IMvxCommand ToggleAgreementCommand => _toggleAgreementCommand ?? (_toggleAgreementCommand = new MvxCommand<PersonalDataTypes>(obj =>
        {
            switch (obj)
            {
                case PersonalDataTypes.Email:
                    EmailAgreed = !EmailAgreed;
                    break;
                case PersonalDataTypes.Phone:
                    SmsAgreed = !SmsAgreed;
                    break;
            }
        }));

        private IMvxCommand _changeAddressCmd;
        public IMvxCommand ChangeAddressCmd => _changeAddressCmd ?? (_changeAddressCmd = new MvxCommand(OnAddressChangeExecute));

        private IMvxCommand _rulesCmd;
        public IMvxCommand RulesCmd => _rulesCmd ?? (_rulesCmd = new MvxCommand(OnRulesExecute));

        private IMvxCommand _legalCmd;
        public IMvxCommand LegalCmd => _legalCmd ?? (_legalCmd = new MvxCommand(OnPolicyExecute));

        private IMvxCommand _changePasswordCmd;
        public IMvxCommand ChangePasswordCmd => _changePasswordCmd ?? (_changePasswordCmd = new MvxCommand(() => ShowViewModel<ChangePasswordViewModel>(null)));

        private IMvxCommand _logoutCmd;
        public IMvxCommand LogoutCmd => _logoutCmd ?? (_logoutCmd = new MvxCommand(() => SessionService.Finish()));

        private IMvxCommand _eventsCmd;
        public IMvxCommand EventsCmd => _eventsCmd ?? (_eventsCmd = new MvxCommand(OnEventsCmd));

        private IMvxCommand _langChangedCommand;
        public IMvxCommand LangChangedCommand => _langChangedCommand ?? (_langChangedCommand = new MvxCommand<LangItemVm>(OnLanguageChanged));

        private IMvxCommand _selectionChangedCommand;
        /// <summary>
        /// Only flips the item's Enabled flag. Social connect and disconnect go through
        /// OnSelectionChangedCommand, which SetData passes to each item.
        /// </summary>
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<SettingsItemViewModel>((obj) =>
        {
            obj.Enabled = !obj.Enabled;
        }));

        #endregion

        #region Properties

        private MvxObservableCollection<LangItemVm> _languages;
        public MvxObservableCollection<LangItemVm> Languages
        {
            get => _languages;
            set => SetProperty(ref _languages, value);
        }

        private LangItemVm _selectedLanguage;
        public LangItemVm SelectedLanguage
        {
            get => _selectedLanguage;
            set => SetProperty(ref _selectedLanguage, value);
        }

        private List<SettingsItemViewModel> _items;
        public List<SettingsItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private string _surname;
        public string Surname
        {
            get => _surname;
            set => SetProperty(ref _surname, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private string _middlename;
        public string MiddleName
        {
            get => _middlename;
            set => SetProperty(ref _middlename, value);

        }

        private string _nickname;
        public string Nickname
        {
            get => _nickname;
            set => SetProperty(ref _nickname, value);
        }

        private string _phoneNumber;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);

        }

        private string _email;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        private string _dob;
        public string DOB
        {
            get => _dob;
            set => SetProperty(ref _dob, value);
        }

        private string _address;
        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        private bool _pushEnable;
        public bool PushEnable
        {
            get => _pushEnable;
            set
            {
                SetProperty(ref _pushEnable, value);

                // Compares against the user's stored flag, so only a real difference is sent. If
                // the user's PushEnabled is null, SetData passes true, which differs from null, so
                // true is stored and sent. SendUser is started without being awaited, and its
                // errors are handled inside it.
                if (_user != null && _user.PushEnabled != value)
                {
                    _user.PushEnabled = value;

                    SendUser();
                }
            }
        }

        private string _selectedEvents;
        public string SelectedEvents
        {
            get => _selectedEvents;
            set => SetProperty(ref _selectedEvents, value);
        }

        private bool _emailAgreed;
        public bool EmailAgreed
        {
            get => _emailAgreed;
            set
            {
                SetProperty(ref _emailAgreed, value);

                // Same pattern as PushEnable: a null EmailsAllowed becomes false through SetData,
                // and that value is stored and sent.
                if (_user != null && _user.EmailsAllowed != value)
                {
                    _user.EmailsAllowed = value;

                    SendUser();
                }
            }
        }

        private bool _smsAgreed;
        public bool SmsAgreed
        {
            get => _smsAgreed;
            set
            {
                SetProperty(ref _smsAgreed, value);
                if (_user != null && _user.SmsAllowed != value)
                {
                    _user.SmsAllowed = value;

                    SendUser();
                }
            }
        }

        private string _subscriptionNumber;
        public string SubscriptionNumber
        {
            get => _subscriptionNumber;
            set => SetProperty(ref _subscriptionNumber, value);
        }

        private string _cardNumber;
        public string CardNumber
        {
            get => _cardNumber;
            set => SetProperty(ref _cardNumber, value);
        }

        #endregion

        #region Services

        private IUserService _apiService;
        /// <summary>
        /// Each service is resolved from the container on first access and cached in its field.
        /// </summary>
        public IUserService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IUserService>());

        private ISessionService _sessionService;
        public ISessionService SessionService => _sessionService ?? (_sessionService = Mvx.Resolve<ISessionService>());

        private IMvxMessenger _messengerService;
        public IMvxMessenger MessengerService => _messengerService ?? (_messengerService = Mvx.Resolve<IMvxMessenger>());

        private IOAuthService _oauthService;
        public IOAuthService OAuthService => _oauthService ?? (_oauthService = Mvx.Resolve<IOAuthService>());

        private IAuthService _authService;
        public IAuthService AuthService => _authService ?? (_authService = Mvx.Resolve<IAuthService>());
        #endregion

        #region ViewModel lifecycle
        public SettingsViewModel()
        {
            AnalyticsName = "Личный кабинет/Настройки";
            Items = new List<SettingsItemViewModel>();

            // Subscribed in the constructor so that messages published by LoadContent, including
            // this instance's own, reach the handlers.
            _userChangedToken = MessengerService.Subscribe<UserChangedMessage>(OnUserChangedMessage);
            _notificationEventsToken = MessengerService.Subscribe<NotificationEventsChangedMessage>(OnNotificationEventsChangedMessage);
        }

        private void OnNotificationEventsChangedMessage(NotificationEventsChangedMessage obj)
        {
            _notificationEvents = obj.Events;
            var eventsBuilder = new System.Text.StringBuilder();
            // An event counts as selected when its own Enabled is true or any of its variants is
            // enabled; null flags count as false. Each selected name is appended followed by ", ".
            _notificationEvents.Where(t => t.Enabled.GetValueOrDefault() || (t.Variants?.Any(p => p.Enabled.GetValueOrDefault()))
                                          .GetValueOrDefault()).ForEach(m => eventsBuilder.Append(m.Name + ", "));
            // Trims the trailing separator, so "A, B, " becomes "A, B". An empty builder is left
            // unchanged.
            if (eventsBuilder.Length > 2)
            {
                eventsBuilder.Remove(eventsBuilder.Length - 2, 2);
            }

            SelectedEvents = eventsBuilder.ToString();

            // With no selected events, the text falls back to the NotSelected resource.
            if (SelectedEvents.IsNullOrEmpty())
            {
                SelectedEvents = CabinetResources.NotSelected;
            }
        }

        private async void OnSelectionChangedCommand(SettingsItemViewModel item)
        {
            // Tries the opposite of the current state. On failure SetState receives the original
            // state: a connected item whose disconnect fails gets SetState(true).
            var shouldConnect = !item.Model.Connected;
            var success = await SwitchSocialState(item, shouldConnect);
            item?.SetState(success ? shouldConnect : !shouldConnect);
        }

        /// <summary>
        /// Returns true only when the connect or disconnect call completes without an exception. It
        /// returns false when no user is loaded, when disconnecting is not allowed, or after an
        /// exception has been reported. Loading is reset on every path.
        /// </summary>
        private async Task<bool> SwitchSocialState(SettingsItemViewModel item, bool connect)
        {
            var success = false;
            if (_user == null)
                return false;

            Loading = true;
            try
            {
                if (!connect)
                {
                    // Disconnecting is attempted only when the user's DisconnectAllowed flag
                    // permits it.
                    if (_user.DisconnectAllowed)
                        await DisconnectSocialNetwork(item);
                    else
                    {
                        Loading = false;
                        return false;
                    }
                }
                else
                    await ConnectSocialNetwork(item);

                success = true;
            }
            catch (ConnectionException c)
            {
                OnConnectionException(c);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            Loading = false;
            return success;
        }

        private async Task DisconnectSocialNetwork(SettingsItemViewModel item)
        {
            await AuthService.SocialDisconnect(item.Model, OnUnbindCTS.Token);
        }

        private async Task ConnectSocialNetwork(SettingsItemViewModel item)
        {
            var type = item.Model.Type;
            var token = string.Empty;
            // Vk and Fb share the generic OAuth sign-in and the typed SocialAuth overload. Twitter
            // has its own login and overload. Any other type skips sign-in and passes the empty
            // token on.
            switch (type)
            {
                case SocialType.Vk:
                case SocialType.Fb:
                    {
                        var authToken = await OAuthService.SignInTo(type);
                        token = await AuthService.SocialAuth(authToken, type, OnUnbindCTS.Token);
                    }
                    break;
                case SocialType.Twitter:
                    {
                        var authToken = await OAuthService.TwitterLogin();
                        token = await AuthService.SocialAuth(authToken, OnUnbindCTS.Token);
                    }
                    break;
            }
            // The session is restarted from the token that social authentication returned.
            await SessionService.StartByToken(token, OnUnbindCTS.Token);
        }

        /// <summary>
        /// Sends the current _user. It cancels the previous source before creating a new one, so an
        /// older in-flight save is dropped in favour of the latest. Cancellation is swallowed
        /// silently; other failures go to the shared handlers.
        /// </summary>
        private async Task SendUser()
        {
            Loading = true;

            try
            {
                // The old source is shared, so cancelling it also stops any LoadContent, photo or
                // social call still using its token.
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                    OnUnbindCTS.Cancel();

                OnUnbindCTS = new CancellationTokenSource();

                await Mvx.Resolve<ISessionService>().ChangeUserDataTo(_user, OnUnbindCTS.Token);
            }
            catch (OperationCanceledException)
            {

            }
            catch (ConnectionException c)
            {
                OnConnectionException(c);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            Loading = false;
        }

        private void OnUserChangedMessage(UserChangedMessage obj)
        {
            SetData(obj.User);
        }

        /// <summary>
        /// A null user clears _user, which disables the toggles' sends and the profile editors, but
        /// leaves the displayed fields as they were.
        /// </summary>
        private void SetData(User user)
        {
            _user = user;

            if (user == null)
                return;

            Name = user.Name;
            Nickname = user.Nickname;
            MiddleName = user.MiddleName;
            Surname = user.Surname;
            Email = user.Email;
            PhoneNumber = user.Phone;
            // Formatted with the current culture: 5 March 1990 becomes "5 Mar 1990" under en-US.
            DOB = user.Birthdate?.ToString("d MMM yyyy");
            // Each present part is followed by a comma, and parts are joined by a space. Index
            // "101000", Country "RU", City "X" and Street "Y" give "101000, RU, X, Y".
            Address = (user.Index.IsNullOrEmpty() ? string.Empty : user.Index + ",") + " " +
                      (user.Country.IsNullOrEmpty() ? string.Empty : user.Country + ",") + " " +
                      (user.City.IsNullOrEmpty() ? string.Empty : user.City + ",") + " " +
                      (user.Street.IsNullOrEmpty() ? string.Empty : user.Street);
            // A missing push setting is treated as enabled; see the PushEnable setter for the
            // resulting send.
            PushEnable = user.PushEnabled ?? true;

            Languages = new MvxObservableCollection<LangItemVm>
                        {
                            new LangItemVm("ru-RU"),
                            new LangItemVm("en-US")
                        };

            // Matches on parent cultures: the saved SettingsCulture if one exists, otherwise the
            // current UI culture. A de-DE UI culture has parent "de", which matches neither entry,
            // so the result is null.
            SelectedLanguage = AppSettings.SettingsCulture == null ? Languages.FirstOrDefault(x => x.Culture.Parent.Name == CultureInfo.CurrentUICulture.Parent.Name) : Languages?.FirstOrDefault(x => x.Culture.Parent.Name == AppSettings.SettingsCulture.Parent.Name);

            // Falls back to English when no language matched.
            SelectedLanguage = SelectedLanguage ?? new LangItemVm("en-US");

            var items = new List<SettingsItemViewModel>();
            if (user.Socials?.Any() == true)
                items.AddRange(user.Socials.Select(t => new SettingsItemViewModel(t, OnSelectionChangedCommand)).ToList());
            Items = items;

            // Missing agreements count as not agreed. Because false differs from null, the setters
            // store and send them.
            EmailAgreed = user.EmailsAllowed ?? false;
            SmsAgreed = user.SmsAllowed ?? false;
        }

        private async Task LoadContent()
        {
            Loading = true;
            try
            {
                // Cancels whatever still runs on the old token before starting a fresh load.
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                    OnUnbindCTS.Cancel();

                OnUnbindCTS = new CancellationTokenSource();

                // This list stays empty, so the handler sets SelectedEvents to NotSelected and
                // OnEventsCmd shows the no-events alert.
                var events = new List<NotificationEvent>();

                // Receives the source itself rather than its token.
                _mergedOrders = await ApiService.GetMergedOrders(OnUnbindCTS);

                MessengerService.Publish(new NotificationEventsChangedMessage(this, events));

            }
            catch (OperationCanceledException)
            {

            }
            catch (ConnectionException c)
            {
                OnConnectionException(c);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            // Runs after the try/catch, so after a failure these use whatever _mergedOrders
            // already held, which is null on the first load.
            SubscriptionNumber = _mergedOrders?.GetDefaultAbon()?.Barcode;
            CardNumber = _mergedOrders?.OptimalCard?.Value;


            // The profile is filled from the session user even when the orders request failed.
            SetData(Mvx.Resolve<ISessionService>().User);

            Loading = false;
        }

        /// <summary>
        /// Uploads under the current OnUnbindCTS token. PhotoChangedMessage is published only after
        /// the upload succeeds.
        /// </summary>
        private async void OnPhotoChangeExecute(byte[] photo)
        {
            Loading = true;

            try
            {
                await ApiService.ChangePhoto(photo, OnUnbindCTS.Token);

                Messenger.Publish(new PhotoChangedMessage(this));
            }
            catch (ConnectionException c)
            {
                OnConnectionException(c);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            Loading = false;
        }

        private void OnEventsCmd()
        {
            // Opens the events editor with the last received list. Otherwise it alerts, but only
            // while the screen is active.
            if (_notificationEvents?.Any() == true)
            {
                ShowViewModel<SettingsEventsViewModel>(new SettingsEventsBundle(_notificationEvents, Models.NavigationType.Push));
            }
            else
            {
                if (IsActive)
                    UserDialogs.Alert(CabinetResources.NoEventsForConfigure);
            }
        }

        private async void OnLanguageChanged(LangItemVm item)
        {
            // Does nothing when the chosen culture name equals the saved one. Otherwise it clears
            // the API cache, waits 500 ms, saves and applies the culture, and sets both language
            // headers for later requests.
            if (AppSettings.SettingsCulture == null || item.Culture.Name != AppSettings.SettingsCulture.Name)
            {
                Loading = true;
                Mvx.Resolve<IApiCache>().ClearCache();
                await Task.Delay(500);
                AppSettings.SettingsCulture = item.Culture;
                Mvx.Resolve<ILocalizationService>().SetCurrentUICulture(item.Culture);
                Mvx.Resolve<IConnectionService>().Headers["Accept-Language"] = item.Culture.Name;
                Mvx.Resolve<IConnectionService>().Headers["Language"] = item.Culture.Name;
                Loading = false;

                // Listeners are told of the change before navigation is reset to the main screen
                // on a background task that is not awaited.
                Messenger.Publish(new LanguageChangedMessage(this));
                Task.Run(() => NavigationService.ChangePresentation(new ResetNavigationToMainPresentationHint()));
            }
        }

        public override void Start()
        {
            base.Start();
            // LoadContent runs on the thread pool, so Start returns before any data arrives.
            Task.Run(() => LoadContent());
        }

        private async void OnRulesExecute()
        {
            Loading = true;
            try
            {
            }
            finally
            {
                Loading = false;
            }
        }

        private async void OnPolicyExecute()
        {
            Loading = true;
            try
            {
            }
            finally
            {
                Loading = false;
            }
        }

        private void OnAddressChangeExecute()
        {
            if (_user != null)
            {
                // Address editing opens modally, and only once a user has been loaded.
                ShowViewModel<EditProfileViewModel>(new EditProfileBundle(PersonalDataTypes.Address, _user, Models.NavigationType.PresentModal));
            }
        }

        public override void Unbind()
        {
            // The null checks make a repeated Unbind harmless. Disposing the tokens stops further
            // user and event updates reaching this instance.
            if (_userChangedToken != null)
            {
                _userChangedToken.Dispose();
                _userChangedToken = null;
            }

            if (_notificationEventsToken != null)
            {
                _notificationEventsToken.Dispose();
                _notificationEventsToken = null;
            }

            base.Unbind();
        }
        #endregion
    }
}
