// Stand-in for Android.Webkit (WebView loading, WebViewClient) of Xamarin.Android (not served here): written from this app's callers.
using Android.Graphics;

namespace Android.Webkit
{
    /// <summary>
    /// A web view as plain state: nothing is fetched or drawn. A page loaded (LoadUrl, the app's
    /// own load) becomes the current one and the client is told it started and finished. When the
    /// page itself goes to an address (Navigate: a link tapped, a redirect), the client is asked
    /// first whether the app takes the URL over (ShouldOverrideUrlLoading); if not, it loads.
    /// </summary>
    public partial class WebView
    {
        public WebViewClient WebViewClient { get; private set; }

        /// <summary>The page shown: the last URL loaded, or null.</summary>
        public string Url { get; private set; }

        /// <summary>The last data loaded with LoadData, as given (mime type, encoding and all).</summary>
        public (string Data, string MimeType, string Encoding) LoadedData { get; private set; }

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public void LoadUrl(string url)
        {
            Url = url;
            WebViewClient?.OnPageStarted(this, url, null);
            WebViewClient?.OnPageFinished(this, url);
        }

        /// <summary>The page shown goes to the address (stands for a link tapped in it or its redirect).</summary>
        public void Navigate(string url)
        {
            if (WebViewClient == null || !WebViewClient.ShouldOverrideUrlLoading(this, url))
                LoadUrl(url);
        }

        public void LoadData(string data, string mimeType, string encoding)
        {
            LoadedData = (data, mimeType, encoding);
            Url = "data:" + mimeType + (encoding == "base64" ? ";base64" : string.Empty) + "," + data;
            WebViewClient?.OnPageStarted(this, Url, null);
            WebViewClient?.OnPageFinished(this, Url);
        }

        public void StopLoading()
        {
        }
    }

    /// <summary>Told by a web view about the pages it loads; returns true from ShouldOverrideUrlLoading to keep a URL from loading.</summary>
    public partial class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }
}
