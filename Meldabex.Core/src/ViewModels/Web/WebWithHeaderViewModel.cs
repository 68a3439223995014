/*
 * Web page with a header title that can be opened by the "webview" deeplink. For some pages the
 * URL has to carry a one-time login token. In that case InitFromBundle holds the URL back, and
 * Initialize, which runs after it, asks the auth service for a token and builds the final Url from
 * it. If the session is not alive, the host is not on the club domain, no token comes back or the
 * request fails, the view model closes itself instead of showing the page.
 */
using ConnectionBase.Exceptions;
using System.Threading.Tasks;
using System.Web;
using Meldabex.API;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;

namespace Meldabex.Core.ViewModels.Web
{
    [Deeplink("webview")]
    public class WebWithHeaderViewModel : WebViewModel
    {
        private bool _requiresOtt;

        private string _backUrl;
        /// <summary>
        /// Target URL held back until a token has been added to it; used only when _requiresOtt is
        /// set.
        /// </summary>
        private string _delayedUrl;
        private string _url;
        protected ISessionService SessionService => MvvmCross.Mvx.Resolve<ISessionService>();
        private API.Services.IAuthService _authService;
        /// <summary>
        /// Resolved on first use and cached, unlike SessionService, which is resolved on every
        /// access.
        /// </summary>
        protected API.Services.IAuthService AuthService => _authService ?? (_authService = MvvmCross.Mvx.Resolve<API.Services.IAuthService>());

        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        protected override void InitFromBundle(WebBundle bundle)
        {
            // A bundle with no navigation type falls back to Push.
            VmNavigationType = bundle.NavigationType == NavigationType.None ? NavigationType.Push : bundle.NavigationType;
            ViewModelTitle = bundle.Title?.ToUpper();
            _requiresOtt = bundle.RequiresOtt;

            _backUrl = bundle.BackUrl;

            // Url is left unset here, so the view has nothing to load until LoadData supplies the
            // tokenized address.
            if (_requiresOtt)
            {
                _delayedUrl = bundle.Url;
                return;
            }

            Url = bundle.Url;
        }

        public override Task Initialize()
        {
            return LoadData();
        }

        private async Task LoadData()
        {
            // Pages that need no token already received their Url in InitFromBundle.
            if (!_requiresOtt)
                return;

            Loading = true;

            try
            {
                var w = MvvmCross.Mvx.Resolve<ISessionService>();

                // A token is requested only for a live session and a URL on the club domain.
                if (w.Alive && IsTrustedUrl(_delayedUrl))
                {
                    var token = await AuthService.GetOneTimeToken(w.Token, OnUnbindCTS.Token);
                    if (!string.IsNullOrEmpty(token))
                    {
                        var locale = AppSettings.SettingsCulture.IsRussianLanguage() ? "ru" : "en";
                        Url = _delayedUrl + "?elk_token=" + token + "&locale=" + locale + "&backurl=" + HttpUtility.UrlEncode(_backUrl) + "&logout_url=" + HttpUtility.UrlEncode(ApiSettings.LogoutUrl);
                        return;
                    }
                }
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (System.Exception ex)
            {
                OnException(ex);
            }
            finally
            {
                Loading = false;
            }

            // Reached on every path except a successful token, including after an exception has
            // been reported, so a page that needs a token is never shown without one.
            Close(this);
        }

        private static bool IsTrustedUrl(string url)
        {
            // The club's own domain (club.example from profile.club.example), whose hosts the app
            // itself sends tokens to: the profile, tickets and shop.
            var club = new System.Uri(ApiSettings.ProfileHost).Host;
            // Drops the first label of the host. If the host has no dot, IndexOf gives -1, so the
            // whole host is kept.
            club = club.Substring(club.IndexOf('.') + 1);
            // Null, relative or malformed URLs are rejected.
            if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out var target))
                return false;
            // Accepts the domain itself or any subdomain. The "." prefix means a host such as
            // "otherclub.example" does not match "club.example".
            return string.Equals(target.Host, club, System.StringComparison.OrdinalIgnoreCase)
                || target.Host.EndsWith("." + club, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
