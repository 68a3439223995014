using System;
using Android.Graphics;
using Android.Webkit;
using Meldabex.API;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Droid.Phone.Support;

namespace Meldabex.Droid.Phone.Controls.ChromeWebView
{
    /// <summary>
    /// Web client of the cabinet page. The logout address logs the user out and a ticket PDF is
    /// downloaded, neither is loaded; each page that starts is reported, and the tickets section
    /// (where barcodes are shown) asks for full brightness while it is open.
    /// </summary>
    public class CabinetWebViewClient : MeldabexWebViewClient
    {
        private const string TicketsSection = "/elk/tickets";

        public Action Logout { get; set; }

        public Action<bool> SetBrightness { get; set; }

        public Action<string> DownloadTicket { get; set; }

        public Action<string> ReportOpennedUrl { get; set; }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (url == null)
                return base.ShouldOverrideUrlLoading(view, url);

            if (url.StartsWith(ApiSettings.LogoutUrl, StringComparison.OrdinalIgnoreCase))
            {
                Logout?.Invoke();
                return true;
            }

            if (CabinetV2ViewModel.IsPdf(url))
            {
                DownloadTicket?.Invoke(url);
                return true;
            }

            return base.ShouldOverrideUrlLoading(view, url);
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);

            if (url == null)
                return;

            ReportOpennedUrl?.Invoke(url);
            SetBrightness?.Invoke(url.Contains(TicketsSection));
        }
    }
}
