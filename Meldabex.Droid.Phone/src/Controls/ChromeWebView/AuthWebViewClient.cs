using System;
using Android.Webkit;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Droid.Phone.Support;

namespace Meldabex.Droid.Phone.Controls.ChromeWebView
{
    /// <summary>
    /// Web client of the sign-in page: each address the page is about to load is shown to the
    /// view model, and one that ends the sign-in (the code on the redirect address, a refusal, the
    /// social sign-in page) is not loaded but handed to the view model to finish it.
    /// </summary>
    public class AuthWebViewClient : MeldabexWebViewClient
    {
        public AuthV2ViewModel ViewModel { get; set; }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (ViewModel != null && Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                var stopLoadingType = ViewModel.CabinetAccess(uri);
                if (stopLoadingType != StopLoadingType.Unknown)
                {
                    ViewModel.CabinetAccess(uri, stopLoadingType);
                    return true;
                }
            }

            return base.ShouldOverrideUrlLoading(view, url);
        }
    }
}
