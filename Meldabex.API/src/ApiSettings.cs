/*
 * Gathers the base addresses, page links, timeout and client id that the API layer uses, as static
 * properties. Only Host, PassHost, AuthHost, ArticlesHost and AnalyticsHost go through Local, so
 * MELDABEX_API_HOST redirects just those and the addresses built on them, such as RedirectUrl and
 * HostWithVersion. ProfileHost, TicketsHost, ShopHost and the fixed page links never change. The
 * variable is read on every get, so a change takes effect on the next access. Two helpers fill the
 * ticket and shop callback templates.
 */
using System;

namespace Meldabex.API
{
    public static class ApiSettings
    {
        /// <summary>
        /// Set (e.g. http://127.0.0.1:5000), MELDABEX_API_HOST takes the place of the scheme and
        /// host of every address the services call; the path stays. Unset, the addresses stand.
        /// </summary>
        private static string Local(string url)
        {
            var host = Environment.GetEnvironmentVariable("MELDABEX_API_HOST");
            if (string.IsNullOrEmpty(host))
                return url;
            // An empty url has no Uri to parse, so it gets a root path. Otherwise only the path
            // and query are kept, and the original scheme and host are dropped.
            var path = url.Length == 0 ? "/" : new Uri(url).PathAndQuery;
            return host.TrimEnd('/') + (url.Length > 0 && !url.EndsWith("/") && path == "/" ? "" : path);
        }

        /// <summary>
        /// Returns 60 seconds on every call.
        /// </summary>
        public static int RequestTimeoutInSeconds { get { return 60; } }

        /// <summary>
        /// The trailing slash matters, because HostWithVersion appends the version straight after
        /// it.
        /// </summary>
        public static string Host { get { return Local("https://api.club.example/"); } }
        public static string PassHost { get { return Local("https://pass.club.example"); } }
        public static string ProfileHost { get { return "https://profile.club.example"; } }
        public static string TicketsHost { get { return "https://tickets.club.example"; } }
        public static string ShopHost { get { return "https://www.shop.club.example"; } }

        [Obsolete("Хост https://oauth.club.example/api/v2/ больше недоступен")]
        public static string AuthHost { get { return Local(string.Empty); } }
        /// <summary>
        /// Built on ProfileHost, which does not go through Local, so the override never changes
        /// these links.
        /// </summary>
        public static string UpcomingEvents { get { return ProfileHost + "/upcoming-events"; } }
        public static string TicketsFootball { get { return ProfileHost + "/tickets/football/"; } }

        public static string LoyaltyProgram { get { return ProfileHost + "/loyalty_program"; } }

        public static string LogoutUrl { get { return ProfileHost + "/logout"; } }

        /// <summary>
        /// Goes through PassHost, so with the override set it becomes "&lt;host&gt;/dev/null/".
        /// </summary>
        public static string RedirectUrl { get { return PassHost + "/dev/null/"; } }

        public static string FormatterTicketsUrl
        {
            get
            {
                // {0} is the locale, filled by TicketsUrlFormat through string.Format.
                return TicketsHost + "/oauth/callback.php?locale={0}";
            }
        }

        public static string TicketsUrlFormat(string language, string ott = null, string backUrl = null)
        {
            var url = string.Format(FormatterTicketsUrl, language);
            if (!string.IsNullOrEmpty(ott))
            {
                url = url + "&ott=" + ott;
            }
            if (!string.IsNullOrEmpty(backUrl))
            {
                var escapedUrl = System.Web.HttpUtility.UrlEncode(backUrl);
                url =  url + "&backurl=" + escapedUrl;
            }
            return url;
        }

        public static string FormatterShopUrl
        {
            get
            {
                // Doubled braces survive interpolation as literal {0} and {1}, which ShopUrlFormat
                // then fills with ott and locale.
                return $"{ShopHost}/oauth2/callback.php?ott={{0}}&locale={{1}}";
            }
        }

        public static string ShopUrlFormat(string ott, string language)
        {
            return string.Format(FormatterShopUrl, ott, language);
        }

        public static string HostWithVersion(string apiVersion = "v2")
        {
            return Host + apiVersion + "/";
        }
        public static string ArticlesHost { get { return Local("https://adm.club.example/api/"); } }
        public static string AnalyticsHost { get { return Local("https://club.example/RESTAdapter/site/interactions"); } }

        public static string StadiumShopUrl
        {
            get { return "https://stadium.shop.club.example"; }
        }
        public static string HowToGetUrl
        {
            get { return "https://hello.club.example/how-to-get/"; }
        }
        public static string HowToGetUrlEn
        {
            get { return "https://hello.club.example/en/how-to-get/"; }
        }
        public static string EnterToArenaRu
        {
            get { return "https://hello.club.example/enter-to-arena/"; }
        }
        public static string EnterToArenaEn
        {
            get { return "https://hello.club.example/en/enter-to-arena/"; }
        }
        public static string PodcastsNewsUrl
        {
            get { return "https://club.example/news/podcasts/"; }
        }
        public static string FanPromenadeUrl
        {
            get { return "https://hello.club.example/fan-promenade/"; }
        }
        public static string FAQUrl
        {
            get { return "https://hello.club.example/faq/"; }
        }
        public static string FAQUrlEn
        {
            get { return "https://hello.club.example/en/faq/"; }
        }
        public static string StadiunScreenUrl
        {
            get { return "https://share.club.example/"; }
        }
        public static string Career
        {
            get { return "https://club.example/career/about/"; }
        }
        public static string DsUrl
        {
            get { return "https://ds.club.example"; }
        }
        /// <summary>
        /// A constant false, so any branch that tests it always takes the non-debug path.
        /// </summary>
        public static bool UseDebugUrl { get { return false; } }

        public static string ShopsOnMapUrl
        {
            get { return ShopHost + "/about/shops/"; }
        }

        public static string StadiumUrl
        {
            get { return "https://stadium-arena.example/"; }
        }


        /// <summary>
        /// These two are public static fields rather than getters, so any code can reassign them at
        /// runtime.
        /// </summary>
        public static string RadioBroadcastUrl = @"http://www.club-radio.example/";
        public static string VideoBroadcastUrl = @"https://club.example/club/calendar/broadcasts/";

        public static string ClientId { get { return "YOUR_CLIENT_ID"; } }

        public static string NspkUrl { get { return "https://qr.nspk.ru"; } }
        public static string MirPayUrl { get { return "https://pay.mironline.ru"; } }
    }
}
