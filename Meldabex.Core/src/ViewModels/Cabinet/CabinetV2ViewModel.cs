/*
 * Shows the user's web cabinet. On Start, a background task exchanges the session token for a
 * one-time token. It then builds the page Url from that token, the UI locale and the encoded
 * logout address. If there is no live session, the token comes back empty, or an exception is
 * thrown, it logs the user out and closes the page instead. Static helpers recognise PDF links and
 * add the same query parameters to any address, and ReporOpennedUrl sends an analytics event for
 * addresses that match one of four sections.
 */
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.CabinetDetails;
using Meldabex.Core.ViewModels.Cabinet.Orders;
using Meldabex.Core.ViewModels.Menu;
using Meldabex.Core.ViewModels.Menu.Items;

namespace Meldabex.Core.ViewModels.Cabinet
{
    public class CabinetV2ViewModel : BasePageViewModel
    {
        /// <summary>
        /// Assigned only after a successful token exchange; the view loads whatever address is set
        /// here.
        /// </summary>
        private string _url;
        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        private readonly IAuthService _apiService;
        private readonly ISessionService _sessionService;
        private readonly IWebService _webService;

        public CabinetV2ViewModel(
            IAuthService apiService,
            ISessionService sessionService,
            IWebService webService)
        {
            _sessionService = sessionService;
            _apiService = apiService;
            _webService = webService;
            ViewModelTitle = Resources.Cabinet.CabinetResources.Title;
        }

        /// <summary>
        /// A NotSet navigation type falls back to Push; any other value passes through unchanged.
        /// </summary>
        protected void InitFromBundle(BaseBundle baseBundle)
        {
            VmNavigationType = baseBundle.NavigationType == NavigationType.NotSet
                ? NavigationType.Push
                : baseBundle.NavigationType;
        }

        /// <summary>
        /// Loading stays true for the whole method and is cleared on both exit paths. The early
        /// return after setting Url is the only way to avoid the Logout call at the end.
        /// </summary>
        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                if (_sessionService.Alive)
                {
                    var oneTimeToken = await _apiService.GetOneTimeToken(_sessionService.Token, OnUnbindCTS.Token);

                    if (!string.IsNullOrEmpty(oneTimeToken))
                    {
                        // Blocks until the cookies are cleared, so this finishes before the view
                        // sees the new Url.
                        _webService.ClearCookies().Wait();
                        // Only a Russian settings culture gives "ru"; every other culture,
                        // including English, gives "en".
                        var locale = AppSettings.SettingsCulture.IsRussianLanguage() ? "ru" : "en";
                        // The logout address is URL-encoded because it is itself a full address
                        // nested inside a query value.
                        Url = $"{ApiSettings.ProfileHost}?elk_token={oneTimeToken}&locale={locale}&logout_url={System.Web.HttpUtility.UrlEncode(ApiSettings.LogoutUrl)}";
                        Loading = false;
                        return;
                    }
                }
            }
            catch (ConnectionException connectionException)
            {
                OnConnectionException(connectionException);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            // Reached when the session is not alive, the token is empty, or an exception was
            // already passed to a handler.
            Loading = false;
            Logout();
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }

        public void Logout()
        {
            // Logout is delegated to the command of a fresh menu item view model; this page then
            // closes itself.
            var vm = new UserMenuItemVM();
            vm.LogoutCommand.Execute();
            Close(this);
        }

        public override void Start()
        {
            base.Start();
            // Fire-and-forget: Start returns at once and LoadContent runs on the thread pool.
            _ = Task.Run(LoadContent);
        }

        public static bool IsPdf(string self)
        {
            // The pattern is not anchored, so it matches an address containing the goods API path
            // followed by any segment and "/pdf" anywhere in the string.
            return Regex.IsMatch(self, "https:\\/\\/profile\\.club\\.example\\/api\\/goods/.*\\/pdf");
        }

        /// <summary>
        /// Adds the same elk_token, locale and logout_url parameters as LoadContent, resolving its
        /// services from the IoC container because the method is static. A dead session, an empty
        /// token or any exception returns url unchanged. For example, url "U" with token "T" and an
        /// English culture becomes "U?elk_token=T&amp;locale=en&amp;logout_url=…".
        /// </summary>
        public static async Task<string> GetPdfUrl(string url)
        {
            var sessionService = Mvx.IoCProvider.Resolve<ISessionService>();
            var apiService = Mvx.IoCProvider.Resolve<Meldabex.API.Services.IAuthService>();

            try
            {
                if (sessionService.Alive)
                {
                    var oneTimeToken = await apiService.GetOneTimeToken(sessionService.Token, CancellationToken.None);

                    if (!string.IsNullOrEmpty(oneTimeToken))
                    {
                        var locale = AppSettings.SettingsCulture.IsRussianLanguage() ? "ru" : "en";
                        return $"{url}?elk_token={oneTimeToken}&locale={locale}&logout_url={System.Web.HttpUtility.UrlEncode(ApiSettings.LogoutUrl)}";
                    }
                }
            }
            catch (ConnectionException )
            {
            }
            catch (Exception )
            {
            }

            return url;
        }

        
        /// <summary>
        /// Each check overwrites the previous one, so the last matching section wins. An address
        /// containing both "tickets" and "shop" paths reports "webview_elk_shop". An address with
        /// no match sends no event.
        /// </summary>
        public void ReporOpennedUrl(string url)
        {
            string webview_type_app = string.Empty;
                
            if (url.Contains("club.example/elk/tickets"))
            {
                webview_type_app = "webview_elk_tickets";
            }

            if (url.Contains("club.example/elk/shop"))
            {
                webview_type_app = "webview_elk_shop";
            }

            if (url.Contains("club.example/elk/settings"))
            {
                webview_type_app = "webview_elk_settings";
            }

            if (url.Contains("club.example/elk/mailing"))
            {
                webview_type_app = "webview_elk_mailing";    
            }

            if (webview_type_app == string.Empty)
            {
                return;
            }
            
            PlatformType os = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;  
            //Platform
            string platformAnalytics;
            // iPhone and iPad map to iOS; every other platform value is reported as Android.
            if (os == PlatformType.iPhone || os == PlatformType.iPad)
            {
                platformAnalytics = "webview_ios";
            }
            else
            {
                platformAnalytics = "webview_android";
            }

            var language = AppSettings.SettingsCulture.IsRussianLanguage() ? "webview_rus" : "webview_eng";
                
            FirebaseAnalytics.SendEvent("view_webview", new System.Collections.Generic.Dictionary<string, string> {
                { "event_name", "view_webview" },
                { "webview_type_app", webview_type_app},
                { "webview_os", platformAnalytics},
                { "webview_language", language}
            });
        }

    }
}
