using System;
using Android.Graphics;
using Android.Webkit;

namespace Meldabex.Droid.Phone.Support
{
    /// <summary>
    /// Web client of the web-page screens: reports page loading through Loading and hands mail
    /// links (mailto:) to SendEmail instead of loading them.
    /// </summary>
    public class MeldabexWebViewClient : WebViewClient
    {
        private const string MailtoScheme = "mailto:";

        public Action<bool> Loading { get; set; }

        public Action<string> SendEmail { get; set; }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (url != null && url.StartsWith(MailtoScheme, StringComparison.OrdinalIgnoreCase))
            {
                SendEmail?.Invoke(url);
                return true;
            }

            return base.ShouldOverrideUrlLoading(view, url);
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            Loading?.Invoke(true);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            Loading?.Invoke(false);
        }
    }
}
