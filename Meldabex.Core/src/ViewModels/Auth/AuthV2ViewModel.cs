/*
 * Drives a web-view sign-in that uses the OAuth authorization-code flow with a PKCE S256
 * challenge. Start clears cookies, creates a random verifier kept in _codeVerifier and publishes
 * an authorization Url built from its SHA-256 hash. The first CabinetAccess overload classifies a
 * page Uri, and the second acts on that result. It exchanges a returned code together with the
 * stored verifier, closes on denial, or starts native Google sign-in. Both the code path and the
 * social path end in SaveTokenAndNavigateNext, which starts the session and closes the page.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Meldabex.API;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Auth;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Services;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace Meldabex.Core.ViewModels.Auth
{
    /// <summary>
    /// Holds the PKCE verifier between Start and the code exchange, so the instance that published
    /// the Url must also receive the redirect that answers it.
    /// </summary>
    public class AuthV2ViewModel : BasePageViewModel
    {
        /// <summary>
        /// Base64url verifier of 32 random bytes set by GetCodeChallenge. It is null until Start
        /// runs and is replaced on every Start, so only a code issued for the latest Url matches
        /// it.
        /// </summary>
        private string _codeVerifier;
        /// <summary>
        /// Both CabinetAccess overloads compare this with the whole Uri string, query included, so
        /// any extra parameter makes the match fail.
        /// </summary>
        const string AuthGoogle = "https://auth.sportclub.example/auth/socialite/google";

        string _url;
        /// <summary>
        /// Authorization address built by Start; SetProperty raises change notification so a bound
        /// view can load it.
        /// </summary>
        public string Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }

        readonly IAuthService _apiService;
        public IOAuthService _oAuthService;
        readonly ISessionService _sessionService;
        readonly IWebService _webService;
        readonly IDeviceService _deviceService;

        /// <summary>
        /// Sends one analytics event describing this screen. An iPhone or iPad platform gives
        /// webview_ios and every other platform gives webview_android, and the app language picks
        /// webview_rus or webview_eng.
        /// </summary>
        public AuthV2ViewModel(IAuthService apiService, ISessionService sessionService, IOAuthService oAuthService, IWebService webService, IDeviceService deviceService)
        {
            _apiService = apiService;
            _sessionService = sessionService;
            _oAuthService = oAuthService;
            _webService = webService;
            _deviceService = deviceService;
            ViewModelTitle = MenuResources.SignIn.ToUpper();
            // The platform here is read from the container, separately from the injected
            // _deviceService that SocialSignIn uses.
            var deviceType = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;
            string webviewOs = "";
            if (deviceType == PlatformType.iPhone || deviceType == PlatformType.iPad)
                webviewOs = "webview_ios";
            else
                webviewOs = "webview_android";
            var webviewLanguage = AppSettings.SettingsCulture.IsRussianLanguage() ? "webview_rus" : "webview_eng";
            FirebaseAnalytics.SendEvent("view_webview", new Dictionary<string, string>()
            {
                {"event_name", "view_webview" },
                {"webview_type_app", "webview_oauthscreen" },
                {"webview_os", webviewOs },
                {"webview_language", webviewLanguage }
            });
        }

        /// <summary>
        /// Pages opened without an explicit navigation type are pushed; any other value from the
        /// bundle is kept.
        /// </summary>
        protected void InitFromBundle(BaseBundle baseBundle)
        {
            VmNavigationType = baseBundle.NavigationType == NavigationType.None
                ? NavigationType.Push
                : baseBundle.NavigationType;
        }

        /// <summary>
        /// Keeps a copy of the raw bundle data in SaveBundle before reading it as a BaseBundle for
        /// the overload above.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            BaseBundle baseBundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(baseBundle);
        }

        public override void Start()
        {
            base.Start();
            string lang = AppSettings.SettingsCulture.IsRussianLanguage() ? "ru" : "en";
            // The returned value is the S256 challenge sent to the server; the verifier itself
            // stays in _codeVerifier for the token request in CabinetAccess.
            string codeVerifier = GetCodeChallenge();
            // Blocks until the cookie-clearing task completes, so Url is assigned only after the
            // clearing has finished.
            _webService.ClearCookies().Wait();
            // redirect_uri is URL-encoded; the challenge needs no encoding because base64url uses
            // only letters, digits, '-' and '_'. The locale follows the app culture as ru or en.
            Url = $"{ApiSettings.PassHost}/auth" +
                $"?response_type=code" +
                $"&client_id={ApiSettings.ClientId}" +
                $"&redirect_uri={HttpUtility.UrlEncode(ApiSettings.RedirectUrl)}" +
                $"&locale={lang}" +
                $"&code_challenge={codeVerifier}" +
                $"&code_challenge_method=S256" +
                $"&scope=mobile";
        }

        /// <summary>
        /// Produces the PKCE pair: 32 random bytes, base64url-encoded, become the verifier, and the
        /// SHA-256 hash of its UTF-8 bytes, encoded the same way, is returned as the challenge.
        /// </summary>
        private string GetCodeChallenge()
        {
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            var bytes = new byte[32];
            rng.GetBytes(bytes);
            // Base64 of 32 bytes is 44 characters ending in one '='. Trimming it and mapping '+'
            // to '-' and '/' to '_' leaves a 43-character base64url string.
            _codeVerifier = Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

            string hash = string.Empty;
            using (var sha256 = SHA256.Create())
            {
                var codeBytes = Encoding.UTF8.GetBytes(_codeVerifier);
                var computed = sha256.ComputeHash(codeBytes);
                // The 32-byte digest is encoded the same way, again giving 43 characters, which
                // matches code_challenge_method=S256 in the Url.
                hash = Convert.ToBase64String(computed).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }

            return hash;
        }

        /// <summary>
        /// Classifies a Uri without side effects. It returns Social for the Google sign-in page,
        /// Code for the configured redirect carrying a code parameter, and Error for any page whose
        /// query has error=access_denied. Anything else returns Unknown, and any exception is
        /// reported to App Center and also yields Unknown.
        /// </summary>
        public StopLoadingType CabinetAccess(Uri uri)
        {
            try
            {
                if (uri.ToString() == AuthGoogle)
                {
                    return StopLoadingType.Social;
                }

                NameValueCollection queryString = HttpUtility.ParseQueryString(uri.Query);

                if (queryString.HasKeys())
                {
                    foreach (var key in queryString.AllKeys)
                    {
                        // Scheme, authority and path are joined without the query, so the redirect
                        // comparison ignores parameters; a code parameter on any other page is not
                        // treated as the redirect.
                        string currentURrl = $"{uri.Scheme}{Uri.SchemeDelimiter}{uri.Authority}{uri.AbsolutePath}";
                        if (key == "code" && currentURrl == ApiSettings.RedirectUrl)
                        {
                            return StopLoadingType.Code;
                        }

                        // Denial is recognised on any host, unlike the code check.
                        if (key == "error" && queryString[key] == "access_denied")
                            return StopLoadingType.Error;
                    }
                }
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
            return StopLoadingType.Unknown;
        }

        /// <summary>
        /// Acts on the classification from the other overload. Being async void, it cannot be
        /// awaited, so failures are handled here. Connection failures go to OnConnectionException,
        /// and any other failure, including a failed session start, is reported and answered with a
        /// retry alert.
        /// </summary>
        public async void CabinetAccess(Uri uri, StopLoadingType stopLoadingType)
        {
            try
            {
                NameValueCollection queryString = HttpUtility.ParseQueryString(uri.Query);

                switch (stopLoadingType)
                {
                    case StopLoadingType.Code:
                        // The code is exchanged together with the verifier saved by
                        // GetCodeChallenge; an empty token closes the page without starting a
                        // session.
                        string code = queryString["code"];
                        string token = await _apiService.GetAccessToken(code, _codeVerifier, ApiSettings.ClientId, OnUnbindCTS.Token);
                        if (!string.IsNullOrEmpty(token))
                        {
                            await SaveTokenAndNavigateNext(token);
                        }
                        else
                        {
                            Close(this);
                        }
                        return;
                    case StopLoadingType.Error:
                        Close(this);
                        break;
                    case StopLoadingType.Social:
                        // The Uri is checked again, so a Social value passed with any other Uri
                        // does nothing.
                        if (uri.ToString() == AuthGoogle)
                        {
                            await SocialSignIn(SocialType.Google);
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ce)
            {
                OnConnectionException(ce);
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                UserDialogs.Alert(Resources.Global.GlobalResources.ErrorWithRepeat);
            }

        }


        /// <summary>
        /// Signs in through the native provider flow. On Android phones and tablets a Google token
        /// goes to GetAccessTokenBySocial with the name google; every other platform and provider
        /// goes through SocialAuth. Loading is cleared after success or a handled failure.
        /// </summary>
        private async Task SocialSignIn(SocialType socialType)
        {
            Loading = true;
            try
            {
                var responseToken = await _oAuthService.SignInTo(socialType);
                string token = string.Empty;
                if (socialType == SocialType.Google &&
                    (_deviceService.Platform == PlatformType.DroidPhone || _deviceService.Platform == PlatformType.DroidTablet))
                {
                    token = await _apiService.GetAccessTokenBySocial(responseToken, "google", OnUnbindCTS.Token);
                }
                else
                {
                    token = await _apiService.SocialAuth(responseToken, socialType, OnUnbindCTS.Token);
                }

                await SaveTokenAndNavigateNext(token);
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                // Waits half a second before reporting a connection failure.
                await Task.Delay(500);
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
            Loading = false;
        }

        /// <summary>
        /// Clears the stored email, phone and their codes, then starts the session. On success it
        /// waits one second, closes this page and then publishes the cache-clear and match-check
        /// messages. A failed start throws, so the caller's catch block handles it.
        /// </summary>
        private async Task SaveTokenAndNavigateNext(string authToken)
        {
            AppSettings.Email = string.Empty;
            AppSettings.EmailCode = string.Empty;
            AppSettings.Phone = string.Empty;
            AppSettings.PhoneCode = string.Empty;

            if (await _sessionService.StartByToken(authToken, OnUnbindCTS.Token))
            {
                await Task.Delay(1000);
                Close(this);
                Messenger.Publish(new ClearCacheMessage(this));
                Messenger.Publish(new CheckOnTheMatchMessage(this));
            }
            else
            {
                throw new Exception("Non succeeded session start by token");
            }
        }
    }
}
