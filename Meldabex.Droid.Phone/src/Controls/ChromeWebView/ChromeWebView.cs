using System;
using Android.Content;
using Android.Webkit;

namespace Meldabex.Droid.Phone.Controls.ChromeWebView
{
    /// <summary>
    /// Web view of the web-page screens (sign-in, cabinet, stadium services, club history). Its
    /// layout binds WebUrl to the view model's address; the screen gives it the client that
    /// follows the pages it loads.
    /// </summary>
    public class ChromeWebView : WebView
    {
        private string _webUrl;

        public ChromeWebView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The address to show. Null or empty only stores the value; the page already shown stays.
        /// </summary>
        public string WebUrl
        {
            get => _webUrl;
            set
            {
                _webUrl = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // Posted to the main thread, since bindings may set the value from another
                    // thread.
                    Android.App.Application.SynchronizationContext.Post(_ => LoadUrl(value), null);
                }
            }
        }
    }
}
