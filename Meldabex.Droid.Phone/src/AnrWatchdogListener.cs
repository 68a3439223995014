/*
 * Keeps the first UTC time at which the app, an activity's creation and an activity's resume were
 * reported. When the ANR watchdog detects a hang, it sends these times to App Center Crashes with
 * the error, along with the current time and the presenter's navigation stack. A time that was
 * never recorded is sent as "-".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using Xamarin.ANRWatchDog;
using Meldabex.Droid.Phone.Presenter;

namespace Meldabex.Droid.Phone
{
    public class AnrWatchdogListener : ANRWatchDog.IANRListener
    {
        /// <summary>
        /// These are static so the Track methods work before any listener instance exists. Each
        /// stays null until its first call and never changes after it.
        /// </summary>
        private static DateTimeOffset? appCreated;
        private static DateTimeOffset? activityCreated;
        private static DateTimeOffset? activityResumed;

        public static void TrackAppCreated()
        {
            if (appCreated == null)
                appCreated = DateTimeOffset.UtcNow;
        }

        public static void TrackActivityCreated()
        {
            if(activityCreated == null)
                activityCreated = DateTimeOffset.UtcNow;
        }
        
        public static void TrackActivityResumed()
        {
            if(activityResumed == null)
                activityResumed = DateTimeOffset.UtcNow;
        }
        
        public void OnAppNotResponding(ANRError error)
        {
            var dict = new Dictionary<string, string>();
            dict.Add("AppCreatedTime", appCreated?.ToString() ?? "-");
            dict.Add("ActivityCreatedTime", activityCreated?.ToString() ?? "-");
            dict.Add("ActivityResumedTime", activityResumed?.ToString() ?? "-");
            dict.Add("ANRTime", DateTimeOffset.UtcNow.ToString());

            var sb = new StringBuilder();

            // The stack is collected only when a presenter is registered and it is a
            // CustomAndroidFragmentPresenter; otherwise "NavigationStack" is an empty string. Each
            // page type name goes on its own line.
            if (Mvx.IoCProvider.TryResolve<ICustomPresenter>(out ICustomPresenter currPresenter))
            {
                var navStack = (currPresenter as CustomAndroidFragmentPresenter)?.NavigationStack;
                if(navStack != null)
                {
                    navStack.Select(p => p.GetType().Name).ForEach(s => 
                        sb.AppendLine(s));
                }
            }
            dict.Add("NavigationStack", sb.ToString());
            Crashes.TrackError(error, dict);
        }
    }
}
