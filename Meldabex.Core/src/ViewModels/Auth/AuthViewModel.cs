/*
 * Hosts a combined sign-in and registration screen whose State moves between Default, OpenedAuth,
 * OpenedRegistration and AuthInProcess. AuthCommand advances that state; from an opened form it
 * validates LoginVm or RegistrationVm and calls the auth API on a background task. Any failure
 * returns the screen to the form state. The VK, Facebook and Twitter commands obtain a provider
 * token through OAuthService and exchange it with SocialAuth. Every sign-in path ends in
 * SaveTokenAndNavigateNext, which starts the session, closes the page and publishes follow-up
 * messages, while registration only creates the account.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using Meldabex.API;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Auth;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Auth.Login;
using Meldabex.Core.ViewModels.Auth.Models;
using Meldabex.Core.ViewModels.Auth.Registration;

namespace Meldabex.Core.ViewModels.Auth
{
    public class AuthViewModel : BasePageViewModel
    {
        #region properties

        System.Windows.Input.ICommand _vkCommand;
        public System.Windows.Input.ICommand VkCommand
        {
            // Commands are created on first access and cached, so bindings always get the same
            // instance.
            get { return _vkCommand ?? (_vkCommand = new MvxCommand(OnVkExecute)); }
        }

        System.Windows.Input.ICommand _facebookCommand;
        public System.Windows.Input.ICommand FacebookCommand
        {
            get { return _facebookCommand ?? (_facebookCommand = new MvxCommand(OnFacebookExecute)); }
        }

        System.Windows.Input.ICommand _twitterCommand;
        public System.Windows.Input.ICommand TwitterCommand
        {
            get { return _twitterCommand ?? (_twitterCommand = new MvxCommand(OnTwitterExecute)); }
        }


        System.Windows.Input.ICommand _authCommand;
        public System.Windows.Input.ICommand AuthCommand
        {
            get { return _authCommand ?? (_authCommand = new MvxCommand(OnAuthExecute)); }
        }

        IMvxCommand _skipCommand;
        public IMvxCommand SkipCommand
        {
            get { return _skipCommand ?? (_skipCommand = new MvxCommand(OnSkipExecute)); }
        }


        /// <summary>
        /// Decides which form the view shows; SignIn and SignUp set it from background tasks.
        /// </summary>
        AuthState _state;
        public AuthState State
        {
            get { return _state; }
            set
            {
                _state = value;
                RaisePropertyChanged(()=>State);
            }
        }

        /// <summary>
        /// Set true just before closing after a successful session start. The later reset goes
        /// through the field only, so no change notification follows it.
        /// </summary>
        bool _authorized;
        public bool Authorized
        {
            get { return _authorized; }
            set
            {
                _authorized = value;
                RaisePropertyChanged(() => Authorized);
            }
        }


        LoginViewModel _loginVm;

        public LoginViewModel LoginVm
        {
            get { return _loginVm; }
            set
            {
                _loginVm = value;
                RaisePropertyChanged(()=>LoginVm);
            }
        }

        RegistrationViewModel _registrationVm;
        public RegistrationViewModel RegistrationVm
        {
            get { return _registrationVm; }
            set
            {
                _registrationVm = value;
                RaisePropertyChanged(()=>RegistrationVm);
            }
        }


        IAuthService _apiService;
        /// <summary>
        /// Resolved on first use and cached; SessionService below is resolved again on every
        /// access.
        /// </summary>
        protected IAuthService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IAuthService>());

        protected ISessionService SessionService => Mvx.Resolve<ISessionService>();

        IOAuthService _oauthService;
        public IOAuthService OAuthService => _oauthService ?? (_oauthService = Mvx.Resolve<IOAuthService>());

        #endregion

        #region constructors

        /// <summary>
        /// Both child form models are created once here and reused across attempts, so their field
        /// values and validity flags persist between taps.
        /// </summary>
        public AuthViewModel()
        {
            AnalyticsName = "Авторизация";
            LoginVm = new LoginViewModel();
            RegistrationVm = new RegistrationViewModel();
        }

        #endregion

        #region private methods

        /// <summary>
        /// The first tap opens the sign-in form. A tap on an opened form marks AuthInProcess and
        /// starts the request on a background task. There is no case for AuthInProcess, so taps
        /// during a request are ignored.
        /// </summary>
        void OnAuthExecute()
        {
            switch (State)
            {
                case AuthState.Default:
                    State = AuthState.OpenedAuth;
                    break;
                case AuthState.OpenedAuth:
                    State = AuthState.AuthInProcess;
                    Task.Run(SignIn);
                    break;
                case AuthState.OpenedRegistration:
                    State = AuthState.AuthInProcess;
                    Task.Run(SignUp);
                    break;
            }
        }

        /// <summary>
        /// Resets State to Default before starting the session. On success it closes the page, then
        /// waits ten seconds before clearing the flag and publishing the cache-clear and
        /// match-check messages. A failed start throws, and the caller's catch block handles it.
        /// </summary>
        async Task SaveTokenAndNavigateNext(string authToken)
        {
            AppSettings.Email = string.Empty;
            AppSettings.EmailCode = string.Empty;
            AppSettings.Phone = string.Empty;
            AppSettings.PhoneCode = string.Empty;
            State = AuthState.Default;
            if (await SessionService.StartByToken(authToken, OnUnbindCTS.Token))
            {
                Authorized = true;
                Close(this);
                await Task.Delay(10000);
                _authorized = false;
                Messenger.Publish(new ClearCacheMessage(this));
                Messenger.Publish(new CheckOnTheMatchMessage(this));
            }
            else
            {
                throw new Exception("Non succeeded session start by token");
            }
        }

        /// <summary>
        /// Only empty fields are marked invalid here; a non-empty field keeps whatever IsValid
        /// value it already has. Any invalid field sends the state back to OpenedAuth without a
        /// request.
        /// </summary>
        async Task SignIn()
        {
            if (LoginVm.Identifier.Text.IsNullOrEmtpy())
                LoginVm.Identifier.IsValid = false;
            if (LoginVm.Password.Text.IsNullOrEmtpy())
                LoginVm.Password.IsValid = false;
            if (!LoginVm.Identifier.IsValid || !LoginVm.Password.IsValid)
            {
                State = AuthState.OpenedAuth;
                return;
            }

            Loading = true;
            try
            {
                var authToken = await ApiService.SignIn(LoginVm.Identifier.Text, LoginVm.Password.Text, OnUnbindCTS.Token);
                await SaveTokenAndNavigateNext(authToken);

                // The auth event is tracked only after SaveTokenAndNavigateNext returns, which
                // includes its ten-second delay.
                var service = Mvx.IoCProvider.Resolve<IYandexMetricaService>();
                service.TrackEvent("auth");
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                // Any failure, including a failed session start, reopens the sign-in form before
                // reporting.
                State = AuthState.OpenedAuth;
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                State = AuthState.OpenedAuth;
                OnException(ex);
            }
            Loading = false;
        }

        /// <summary>
        /// Every field's validity is recomputed on each attempt. Email must be non-empty and pass
        /// IsMail, the repeated password must be non-empty and equal the password, and the rest
        /// must be non-empty. MiddleName is sent without a check.
        /// </summary>
        async Task SignUp()
        {
            RegistrationVm.Email.IsValid = !RegistrationVm.Email.Text.IsNullOrEmtpy() && RegistrationVm.Email.Text.IsMail();
            RegistrationVm.Phone.IsValid = !RegistrationVm.Phone.Text.IsNullOrEmtpy();
            RegistrationVm.Surname.IsValid = !RegistrationVm.Surname.Text.IsNullOrEmtpy();
            RegistrationVm.Name.IsValid = !RegistrationVm.Name.Text.IsNullOrEmtpy();
            RegistrationVm.Password.IsValid = !RegistrationVm.Password.Text.IsNullOrEmtpy();
            RegistrationVm.RepeatPassword.IsValid = !RegistrationVm.RepeatPassword.Text.IsNullOrEmtpy() && RegistrationVm.RepeatPassword.Text == RegistrationVm.Password.Text;

            if (!RegistrationVm.Email.IsValid
                || !RegistrationVm.Phone.IsValid
                || !RegistrationVm.Surname.IsValid
                || !RegistrationVm.Name.IsValid
                || !RegistrationVm.Password.IsValid
                || !RegistrationVm.RepeatPassword.IsValid)
            {
                State = AuthState.OpenedRegistration;
                return;
            }
            
            Loading = true;



            try
            {
                await ApiService.SignUp(
                    RegistrationVm.Email.Text,
                    RegistrationVm.Phone.Text,
                    RegistrationVm.Surname.Text,
                    RegistrationVm.Name.Text,
                    RegistrationVm.MiddleName.Text,
                    RegistrationVm.Password.Text,
                    OnUnbindCTS.Token);
                // Once the server accepts the registration, email and phone are remembered in
                // settings and the state returns to Default. No token is received, so no session
                // starts here.
                AppSettings.Email = RegistrationVm.Email.Text;
                AppSettings.Phone = RegistrationVm.Phone.Text;

                // The success alert appears only while the page is active.
                if(IsActive)
                    UserDialogs.Alert(AuthResources.SuceededRegistration);
                State = AuthState.Default;


                var service = Mvx.IoCProvider.Resolve<IYandexMetricaService>();
                service.TrackEvent("registration");

            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                State = AuthState.OpenedRegistration;
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                State = AuthState.OpenedRegistration;
                OnException(ex);
            }
            Loading = false;
        }

        /// <summary>
        /// Shared by the VK and Facebook commands: the provider token from OAuthService is
        /// exchanged through SocialAuth together with the provider type.
        /// </summary>
        async Task SocialSignIn(SocialType socialType)
        {
            Loading = true;
            try
            {
                var responseToken = await OAuthService.SignInTo(socialType);
                var authToken = await ApiService.SocialAuth(responseToken, socialType, OnUnbindCTS.Token);
                await SaveTokenAndNavigateNext(authToken);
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

        /// <summary>
        /// These async void command handlers rely on SocialSignIn catching its own exceptions.
        /// </summary>
        async void OnVkExecute()
        {
            await SocialSignIn(SocialType.Vk);
        }

        async void OnFacebookExecute()
        {
            await SocialSignIn(SocialType.Facebook);
        }

        /// <summary>
        /// Twitter uses its own login call and the SocialAuth overload without a provider type,
        /// with the same error handling as SocialSignIn.
        /// </summary>
        async void OnTwitterExecute()
        {
            Loading = true;
            try
            {
                var responseToken = await OAuthService.TwitterLogin();
                var authToken = await ApiService.SocialAuth(responseToken, OnUnbindCTS.Token);
                await SaveTokenAndNavigateNext(authToken);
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

        /// <summary>
        /// Closes without a session and publishes only the match-check message, not the cache-clear
        /// one.
        /// </summary>
        void OnSkipExecute()
        {
            Close(this);
            Messenger.Publish(new CheckOnTheMatchMessage(this));
        }

        #endregion

        #region override methods

        /// <summary>
        /// Copies the raw data into SaveBundle and reads it as an AuthBundle.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            AuthBundle baseBundle = parameters.ReadAs<AuthBundle>();
            InitFromBundle(baseBundle);
        }

        /// <summary>
        /// Without an explicit navigation type this page clears the stack and pushes, unlike
        /// AuthV2ViewModel, which only pushes.
        /// </summary>
        protected void InitFromBundle(AuthBundle parameters)
        {
            VmNavigationType = parameters.NavigationType == NavigationType.None
                ? NavigationType.ClearAndPush
                : parameters.NavigationType;
        }

        #endregion
    }
}
