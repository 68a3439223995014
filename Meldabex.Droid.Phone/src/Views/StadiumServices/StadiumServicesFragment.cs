/*
 * Stadium services screen that hosts a web view, under a white status bar. The web view's client
 * reports back through two callbacks. Its Loading callback toggles the progress overlay. Its
 * SendEmail callback passes a URL to whichever installed app handles a view intent for it.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using System;
using Meldabex.Core.ViewModels.StadiumServices;
using Meldabex.Droid.Phone.Controls.ChromeWebView;
using Meldabex.Droid.Phone.Support;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.StadiumServices
{
    public class StadiumServicesFragment : MeldabexCommonFragment<StadiumServicesViewModel>
    {
        private MeldabexWebViewClient _meldabexWebViewClient;
        private global::Android.Widget.FrameLayout _progress;

        public StadiumServicesFragment() : base(Resource.Layout.stadiumservices)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _progress = view.FindViewById<global::Android.Widget.FrameLayout>(Resource.Id.progress);
            var ticktsChromeWebView = view.FindViewById<ChromeWebView>(Resource.Id.ticktsChromeWebView);

            // The client is kept in a field for the fragment's lifetime. Both of its callbacks are
            // this fragment's private methods.
            _meldabexWebViewClient = new MeldabexWebViewClient()
            {
                Loading = WebViewClinetLoading,
                SendEmail = SendEmail
            };
            ticktsChromeWebView.SetWebViewClient(_meldabexWebViewClient);
        }

        /// <summary>
        /// true shows the progress overlay; false removes it from layout.
        /// </summary>
        private void WebViewClinetLoading(bool loading)
        {
            _progress.Visibility = loading ? ViewStates.Visible : ViewStates.Gone;
        }

        private void SendEmail(string url)
        {
            // The URL is parsed as given into an ACTION_VIEW intent, so the system picks a handler
            // by its scheme, for example a mail app for a mailto link.
            Intent marketIntent = new Intent(Intent.ActionView);
            Android.Net.Uri marketUri = Android.Net.Uri.Parse(url);
            marketIntent.SetData(marketUri);
            // If no activity can handle the intent, the link is dropped quietly instead of
            // crashing the screen.
            try
            {
                StartActivity(marketIntent);
            }
            catch (ActivityNotFoundException)
            {
                // No installed app can open this link; nothing to hand it to.
            }
        }
    }
}
