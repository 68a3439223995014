using System;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Meldabex.Core.ViewModels.Web;
using Meldabex.Droid.Phone.Controls.ChromeWebView;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Support;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Web
{
    /// <summary>
    /// In-app web page under a toolbar with its title. The page is the view model's Url, or its
    /// Text as HTML; the progress overlay follows the page loading.
    /// </summary>
    public class WebWithHeaderFragment : MeldabexCommonFragment<WebWithHeaderViewModel>
    {
        private ChromeWebView _webView;
        private FrameLayout _progress;

        public WebWithHeaderFragment() : base(Resource.Layout.fragment_web_with_header)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _progress = view.FindViewById<FrameLayout>(Resource.Id.progress);
            _webView = view.FindViewById<ChromeWebView>(Resource.Id.webView);
            var title = view.FindViewById<TextView>(Resource.Id.titleTextView);

            _webView.SetWebViewClient(new MeldabexWebViewClient
            {
                Loading = WebViewClientLoading,
                SendEmail = SendEmail
            });

            var set = this.CreateBindingSet<WebWithHeaderFragment, WebWithHeaderViewModel>();
            set.Bind(title).For(v => v.Text).To(vm => vm.ViewModelTitle);
            set.Bind(_webView).For(v => v.WebUrl).To(vm => vm.Url);
            set.Bind(this).For(nameof(Html)).To(vm => vm.Text);
            set.Apply();
        }

        /// <summary>
        /// Write-only target for the Text binding; empty text leaves the page as it is.
        /// </summary>
        public string Html
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                // Base64 keeps LoadData from misreading '#', '%' or '?' in the markup.
                var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                _webView.LoadData(base64, "text/html; charset=utf-8", "base64");
            }
        }

        private void WebViewClientLoading(bool loading)
        {
            _progress.Visibility = loading ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Hands a mail link to whichever app handles ActionView for it.
        /// </summary>
        private void SendEmail(string url)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(url));
            try
            {
                StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                // No installed app can open this link; nothing to hand it to.
            }
        }
    }
}
