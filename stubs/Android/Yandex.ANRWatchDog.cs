// Stand-in for YandexMetrica (YandexMetricaPCL, YandexMetricaAndroid) and Xamarin.ANRWatchDog (not served here): written from this app's callers.
using Android.App;
using Android.Content;
using DeviceServices;

namespace YandexMetricaPCL
{
    public partial class YandexMetricaConfig
    {
        public YandexMetricaConfig(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; }

        public bool CrashReporting { get; set; } = true;

        public bool LocationTracking { get; set; } = true;
    }
}

namespace YandexMetricaAndroid
{
    /// <summary>Nothing is sent anywhere: the activation is kept and recorded in DeviceLog.</summary>
    public static partial class YandexMetricaImplementation
    {
        public static YandexMetricaPCL.YandexMetricaConfig ActiveConfig { get; private set; }

        public static void Activate(Context context, YandexMetricaPCL.YandexMetricaConfig config, Application application)
        {
            ActiveConfig = config;
            DeviceLog.Record("analytics", $"yandex metrica activated (crash reporting {config.CrashReporting}, location {config.LocationTracking})");
        }
    }
}

namespace Xamarin.ANRWatchDog
{
    public partial class ANRWatchDog : Java.Lang.Thread
    {
        public partial interface IANRListener : Android.Runtime.IJavaObject
        {
            void OnAppNotResponding(ANRError error);
        }
    }

    /// <summary>The report of a freeze: the main thread's stack when it stopped answering.</summary>
    public partial class ANRError : Java.Lang.Throwable
    {
        public ANRError(string message) : base(message)
        {
        }
    }
}
