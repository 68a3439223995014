/*
 * Shows a news article's HTML in a web view, either as a standalone page with its own status bar
 * and toolbar or as embedded content that uses a lighter layout. When the layout has the web view,
 * OnViewCreated binds the view model's HtmlContent to the write-only Html property, which hands
 * the markup to the web view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using System.Text;
using S = Meldabex.Droid.Phone.Resource.Id;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Droid.Phone.Controls.ChromeWebView;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.News.NewsContent
{
    public class NewsContentPageFragment : MeldabexCommonFragment<NewsContentPageViewModel>
    {
        private ChromeWebView _webView;

        public NewsContentPageFragment() : this(true)
        {
        }

        /// <summary>
        /// singlePageMode picks the layout and whether the base sets up the status bar and toolbar.
        /// The parameterless constructor uses the standalone page.
        /// </summary>
        public NewsContentPageFragment(bool singlePageMode) : base(singlePageMode ? Resource.Layout.fragment_news_detail : Resource.Layout.fragment_news_detail_content)
        {
            StatusBarType = Enums.StatusBarType.White;
            SetupStatusBar = singlePageMode;
            SetupToolbar = singlePageMode;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment instance across configuration changes instead of recreating it.
            RetainInstance = true;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _webView = view.FindViewById<ChromeWebView>(S.fragment_news_detail_content_webView);
            // The binding is only created when the layout has the web view, because the Html
            // setter uses _webView directly.
            if (_webView != null)
            {
                var set = this.CreateBindingSet<NewsContentPageFragment, NewsContentPageViewModel>();
                set.Bind(this).For(nameof(Html)).To(vm => vm.HtmlContent);
                set.Apply();
            }
        }

        public string Html
        {
            set
            {
                // The binding sets null before the article has loaded: there is nothing to show yet.
                if (value == null)
                    return;
                // The markup becomes UTF-8 bytes and then base64 so LoadData gets it with an
                // explicit charset. For example, "é" becomes two bytes before encoding, so
                // non-ASCII text arrives intact.
                var by = Encoding.UTF8.GetBytes(value);
                string base64 = System.Convert.ToBase64String(by);

                _webView.LoadData(base64, "text/html; charset=utf-8", "base64");
            }
        }
    }
}
