/*
 * A WebView with JavaScript, DOM storage, wide viewport and gesture-free media playback turned on.
 * It loads either raw HTML or a URL set through the Html and WebUrl properties. Each setter stores
 * its value and posts the load to the application's SynchronizationContext, and skips null or
 * empty values. Links are handed to a callback given to CustomWebViewClient. That callback opens a
 * URL in a Chrome Custom Tab when it matches Android's web URL pattern and some app can handle the
 * intent; otherwise it shows a toast. Exceptions from loading and from link handling are caught
 * and dropped.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Webkit;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Extentions;
using Android.Graphics.Drawables;
using AndroidX.Browser.CustomTabs;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Meldabex.Droid.Phone.Controls.VideoWebView;
using Android.Content.PM;
using Java.Net;
using Android.Net;
using Acr.UserDialogs;

namespace Meldabex.Droid.Phone.Base.Controls
{
    /// <summary>
    /// Web вью расширенный мечтами
    /// </summary>
    public class MvxWebView : WebView
    {
        /// <summary>
        /// Holds the last value given to Html, even an empty one, although an empty value loads
        /// nothing.
        /// </summary>
        private string _html;
        private string _webUrl;

        public MvxWebView(Context context) : base(context)
        {
            Initialize();
        }

        public MvxWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public MvxWebView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        ///     Web content as a text
        /// </summary>
        public string Html
        {
            get => _html;
            set
            {
                // The value is stored before the emptiness check, so setting null or empty changes
                // the getter's result but leaves the current page on screen.
                _html = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // The load is posted through the application's SynchronizationContext, because
                    // WebView methods have to run on the UI thread that context belongs to.
                    Android.App.Application.SynchronizationContext.Post(_ =>
                    {
                        try
                        {
                            LoadDataWithBaseURL("", value, "text/html", "UTF-8", "");
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }, null);
                }
            }
        }

        /// <summary>
        /// Web content as url
        /// </summary>
        public string WebUrl
        {
            get => _webUrl;
            set
            {
                _webUrl = value;
                if (!string.IsNullOrEmpty(_webUrl))
                {
                    Android.App.Application.SynchronizationContext.Post(_ =>
                    {
                        try
                        {
                            // The lambda uses the captured value rather than _webUrl, so a later
                            // set does not change which URL this posted load opens.
                            LoadUrl(value);
                        }
                        catch (Exception)
                        {
                        }
                    }, null);
                }
            }
        }

        private void Initialize()
        {
            SetWebViewClient(new CustomWebViewClient(e =>
            {
                try
                {
                    // The title is hidden in the tab's toolbar.
                    CustomTabsIntent.Builder builder = new CustomTabsIntent.Builder();
                    builder.SetShowTitle(false);
                    CustomTabsIntent customTabsIntent = builder.Build();
                    // The package manager comes from the current top activity. When there is no
                    // activity it is null, and the toast branch runs.
                    PackageManager packageManager = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity?.PackageManager;
                    // All four checks must pass: a package manager exists, an app can resolve the
                    // Custom Tabs intent, the URL is non-empty, and the whole URL matches
                    // Patterns.WebUrl.
                    if (packageManager != null && customTabsIntent.Intent.ResolveActivity(packageManager) != null && !e.Url.IsNullOrEmtpy() && Patterns.WebUrl.Matcher(e.Url).Matches())
                    {
                        customTabsIntent.LaunchUrl(Context, Android.Net.Uri.Parse(e.Url));
                    }
                    else
                    {
                        Mvx.IoCProvider.Resolve<IUserDialogs>().Toast("Некорректная ссылка");
                    }
                }
                catch (Exception)
                {
                }

                // The callback returns true on every path, including after a caught exception.
                return true;
            }));
            SetWebChromeClient(new WebChromeClient());
            Settings.JavaScriptEnabled = true;
            Settings.MediaPlaybackRequiresUserGesture = false;
            Settings.UseWideViewPort = true;
            Settings.DomStorageEnabled = true;
            SystemExtentionMethods.ApplyFix(this);
        }
    }
}
