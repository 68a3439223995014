using System;
using Android.Webkit;

namespace Meldabex.Droid.Phone.Controls.VideoWebView
{
    /// <summary>
    /// Web view client that hands every link the page wants to open to a callback; the callback
    /// returns true to keep the web view from loading the link itself. Without a callback the web
    /// view loads links as usual.
    /// </summary>
    public class CustomWebViewClient : WebViewClient
    {
        private readonly Func<UrlLoading, bool> _shouldOverrideUrlLoading;

        public CustomWebViewClient(Func<UrlLoading, bool> shouldOverrideUrlLoading)
        {
            _shouldOverrideUrlLoading = shouldOverrideUrlLoading;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return _shouldOverrideUrlLoading?.Invoke(new UrlLoading(view, url)) ?? false;
        }

        /// <summary>
        /// A link the web view is about to load.
        /// </summary>
        public class UrlLoading
        {
            public UrlLoading(WebView view, string url)
            {
                View = view;
                Url = url;
            }

            public WebView View { get; }

            public string Url { get; }
        }
    }
}
