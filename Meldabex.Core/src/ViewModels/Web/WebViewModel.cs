/*
 * Shows an HTML page taken from a navigation bundle and, when the bundle's URL belongs to one of
 * several known web sections, sends a "view_webview" analytics event. The MvvmCross bundle
 * override first keeps a copy of the raw bundle data, then reads a WebBundle and hands it to the
 * virtual overload, so subclasses can change how the page is set up. After that it classifies the
 * URL, the platform and the language. Pages whose URL matches none of the known patterns send no
 * event.
 */
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;

namespace Meldabex.Core.ViewModels.Web
{
    public class WebViewModel : BasePageViewModel
    {
        private string _text;
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Base setup copies the navigation type and uses the bundle's Html as the page text.
        /// Subclasses override this to load by URL instead.
        /// </summary>
        protected virtual void InitFromBundle(WebBundle bundle)
        {
            VmNavigationType = bundle.NavigationType;
            Text = bundle.Html;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a copy of the incoming bundle data before it is parsed.
            SaveBundle = new MvxBundle(parameters.Data);

            var bundle = parameters.ReadAs<WebBundle>();
            // Virtual call, so a subclass override runs here instead of the base version.
            InitFromBundle(bundle);

            var typeStr = string.Empty;
            // A null Url becomes empty, so the Contains checks below cannot throw and simply match
            // nothing.
            var url = bundle.Url ?? string.Empty;

            // Each later match overwrites earlier ones, so the order matters. For example, a
            // stadium.shop.club.example URL first matches the shop check and is then reclassified
            // by the last check as webview_stadium_shop.
            if (url.Contains("tickets.club.example"))
            {
                typeStr = "webview_ticketsfcz";
            }
            if (url.Contains("shop.club.example"))
            {
                typeStr = "webview_shopfcz";
            }

            if (url.Contains("ds.club.example"))
            {
                typeStr = "webview_dsfcz";
            }

            if (url.Contains("hello.club.example/how-to-get") || url.Contains("hello.club.example/en/how-to-get"))
            {
                typeStr = "webview_hello_howtoget";
            }

            if (url.Contains("hello.club.example/fan-promenade"))
            {
                typeStr = "webview_hello_fanpromenade";
            }

            if (url.Contains("share.club.example"))
            {
                typeStr = "webview_fascstadium";
            }

            if (url.Contains("hello.club.example/faq") || url.Contains("hello.club.example/en/faq"))
            {
                typeStr = "webview_hello_faq";
            }

            if (url.Contains("stadium.shop.club.example"))
            {
                typeStr = "webview_stadium_shop";
            }

            // An unmatched URL leaves typeStr empty, and no event is sent.
            if (typeStr == string.Empty)
                return;

            string os;
            var pType = MvvmCross.Mvx.Resolve<IDeviceService>().Platform;

            // Only iPhone and iPad count as iOS; every other platform value is reported as
            // Android.
            if (pType == PlatformType.iPhone || pType == PlatformType.iPad)
            {
                os = "webview_ios";
            }
            else
            {
                os = "webview_android";
            }

            var locale = AppSettings.SettingsCulture.IsRussianLanguage() ? "webview_rus" : "webview_eng";

            FirebaseAnalytics.SendEvent("view_webview", new Dictionary<string, string>
            {
                { "event_name", "view_webview" },
                { "webview_type_app", typeStr },
                { "webview_os", os },
                { "webview_language", locale }
            });
        }
    }
}
