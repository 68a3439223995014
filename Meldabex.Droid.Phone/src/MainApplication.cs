/*
 * Application entry point that runs MvvmCross setup for the core app, starts dialogs, Yandex
 * Metrica and Tag Manager on creation, and listens to its own activity lifecycle. The lifecycle
 * callbacks keep a weak reference to the latest created, started or resumed activity, which
 * TopActivity uses as a fallback to the MvvmCross top-activity service. Pause, resume and destroy
 * events are also sent as app-state notifications to the analytics service, which is resolved from
 * the IoC container on each use.
 */
using System;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Gms.TagManager;
using Android.Runtime;
using Android.Util;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Views;
using YandexMetricaAndroid;
using YandexMetricaPCL;

namespace Meldabex.Droid.Phone
{
    [Application]
    [Register("ru.garlevan.android.MainApplication")]
    public class MainApplication : MvxAndroidApplication<Setup, Meldabex.Core.App>, Application.IActivityLifecycleCallbacks
    {
        #region Properties 

        /// <summary>
        /// Shared flag with no logic of its own; nothing in this class reads or writes it.
        /// </summary>
        public static bool NeedToShowBanner
        {
            get;
            set;
        }

        /// <summary>
        /// Weak so a finished activity can still be collected. It is set on create, start and
        /// resume, and cleared on pause or when the activity it points to is destroyed.
        /// </summary>
        static System.WeakReference<Activity> _topActivity;

        /// <summary>
        /// Resolved anew on every access. If resolution throws, a new AnalyticsNotifyingService is
        /// returned, so each call gets a separate fallback object.
        /// </summary>
        protected WellaNor.Base.Core.Services.Analytics.IAnalyticsNotifyingService AnalyticsNotifyingService
        {
            get
            {
                try
                {
                    return Mvx.IoCProvider.Resolve<WellaNor.Base.Core.Services.Analytics.IAnalyticsNotifyingService>();
                }
                catch
                {
                    return new WellaNor.Base.Core.Services.Analytics.AnalyticsNotifyingService();
                }
            }
        }

        #endregion

        #region Constructor

        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #endregion

        #region Public

        /// <summary>
        /// Returns null whenever the weak reference is cleared, even if MvvmCross still tracks an
        /// activity, so it is null between a pause and the next start or resume. Otherwise the
        /// MvvmCross top activity wins, and the weak target is used only when that is null.
        /// </summary>
        public static Activity TopActivity
        {
            get
            {
                if (_topActivity == null)
                    return null;

                var res = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (res == null)
                {
                    if (!_topActivity.TryGetTarget(out var target))
                        return null;

                    res = target;
                }

                return res;
            }
        }

        #endregion

        #region Override

        public override void OnCreate()
        {
            base.OnCreate();

            // Registering this instance sends every activity lifecycle event to the On* methods
            // below, which keep TopActivity current and feed analytics.
            RegisterActivityLifecycleCallbacks(this);
            UserDialogs.Init(this);

            var config = new YandexMetricaConfig("YOUR_YANDEX_METRICA_API_KEY")
            {
                CrashReporting = false,
                LocationTracking = false
            };

            // Crash reporting and location tracking are switched off in the config above.
            YandexMetricaImplementation.Activate(ApplicationContext, config, this);

            TagManagerService.Initialize(ApplicationContext);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();

            UnregisterActivityLifecycleCallbacks(this);
            Log.Error($"{Application.Context.PackageName}:{GetType().FullName}", "OnTerminate");
        }

        public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
        {
            AnrWatchdogListener.TrackActivityCreated();

            _topActivity = new System.WeakReference<Activity>(activity);
            Log.Info($"{Application.Context.PackageName}:{GetType().FullName}", "OnActivityCreated");
        }

        public void OnActivityDestroyed(Activity activity)
        {
            // Clears the reference only if it points at the activity being destroyed, so
            // destroying an older activity keeps the current one.
            if (_topActivity != null && _topActivity.TryGetTarget(out var current) && current == activity)
                _topActivity = null;

            Log.Error($"{Application.Context.PackageName}:{GetType().FullName}", "OnActivityDestroyed");

            // Every activity destroy, not only the last one, reports AppWillTerminate.
            AnalyticsNotifyingService?.NotifyApp(WellaNor.Base.Core.Models.Analytics.AppState.AppWillTerminate, null);
        }

        public void OnActivityPaused(Activity activity)
        {
            // Cleared unconditionally, so TopActivity stays null until the next activity starts or
            // resumes.
            _topActivity = null;

            AnalyticsNotifyingService?.NotifyApp(WellaNor.Base.Core.Models.Analytics.AppState.AppEnteredBackground, null);
        }

        public void OnActivityResumed(Activity activity)
        {
            AnrWatchdogListener.TrackActivityResumed();

            _topActivity = new System.WeakReference<Activity>(activity);
            Log.Info($"{Application.Context.PackageName}:{GetType().FullName}", "OnActivityResumed");

            AnalyticsNotifyingService?.NotifyApp(WellaNor.Base.Core.Models.Analytics.AppState.AppEnteredForeground, null);
        }

        public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
        {
            Log.Error($"{Application.Context.PackageName}:{GetType().FullName}", "OnActivitySaveInstanceState");
        }

        public void OnActivityStarted(Activity activity)
        {
            _topActivity = new System.WeakReference<Activity>(activity);
            Log.Info($"{Application.Context.PackageName}:{GetType().FullName}", "OnActivityStarted");
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public override void OnTrimMemory(Android.Content.TrimMemory level)
        {
            Log.Error($"{Application.Context.PackageName}:{GetType().FullName}", "OnTrimMemory");

            // Below Android 9 (API 28), a forced, blocking collection of all generations runs
            // before the base handler; on newer versions only the log and the base call happen.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.P)
                System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced, true);

            base.OnTrimMemory(level);
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
        }

        #endregion
    }
}
