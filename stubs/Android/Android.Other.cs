// Stand-in for Android.Media, Android.Provider, Android.Text, Android.Text.Style and Android.Webkit (WebView, CookieManager) of Xamarin.Android (not served here): written from this app's callers.
using Android.Content;
using Android.Views;

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4
    }

    public static partial class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
            => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
    }
}

namespace Android.Provider
{
    public static partial class Settings
    {
        public const string ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ExtraAppPackage = "android.provider.extra.APP_PACKAGE";
        public const string ExtraChannelId = "android.provider.extra.CHANNEL_ID";
    }
}

namespace Android.Text
{
    /// <summary>The app imports this namespace (SystemExtentionMethods) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}

namespace Android.Text.Style
{
    /// <summary>The app imports this namespace (SystemExtentionMethods) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}

namespace Android.Webkit
{
    public partial interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>The web views' cookies, by URL.</summary>
    public partial class CookieManager : Java.Lang.Object
    {
        private readonly System.Collections.Generic.Dictionary<string, string> _cookies = new System.Collections.Generic.Dictionary<string, string>();

        public static CookieManager Instance { get; } = new CookieManager();

        public void SetCookie(string url, string value)
        {
            lock (_cookies)
                _cookies[url] = value;
        }

        public string GetCookie(string url)
        {
            lock (_cookies)
                return _cookies.TryGetValue(url, out var value) ? value : null;
        }

        public void RemoveAllCookies(IValueCallback callback)
        {
            lock (_cookies)
                _cookies.Clear();
            callback?.OnReceiveValue(new Java.Lang.Boolean(true));
        }

        /// <summary>Cookies are kept in memory only, so there is nothing to write.</summary>
        public void Flush()
        {
        }
    }

    public partial class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }
    }
}
