/*
 * Hosts the sign-in web page. The base fragment inflates web_view_page, and once the view exists
 * an AuthWebViewClient is attached to the ChromeWebView, given the view model and a Loading
 * callback. The client reports its loading state through that callback, which shows the progress
 * overlay while loading is true and hides it while loading is false.
 */
using Android.OS;
using Android.Views;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Droid.Phone.Controls.ChromeWebView;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Views.Cabinet.Meldabex.Droid.Phone.Views.Cabinet
{
    public class AuthV2Fragment : MeldabexCommonFragment<AuthV2ViewModel>
    {
        private AuthWebViewClient _meldabexWebViewClient;
        private Android.Widget.FrameLayout _progress;
        
        public AuthV2Fragment() : base(Resource.Layout.web_view_page)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _progress = view.FindViewById<Android.Widget.FrameLayout>(Resource.Id.progress);
            var webView = view.FindViewById<ChromeWebView>(Resource.Id.webView);
            _meldabexWebViewClient = new AuthWebViewClient()
            {
                Loading = WebViewClinetLoading,
                ViewModel = ViewModel,
            };
            webView.SetWebViewClient(_meldabexWebViewClient);
        }

        /// <summary>
        /// Gone rather than Invisible, so the hidden overlay takes no space. _progress is assigned
        /// before the client is created, so it is set by the time callbacks arrive.
        /// </summary>
        private void WebViewClinetLoading(bool loading)
        {
            _progress.Visibility = loading ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
