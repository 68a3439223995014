/*
 * Exposes persisted app preferences as static properties over the Plugin.Settings store from
 * CrossSettings.Current. Each persisted getter reads its key with a fallback default and each
 * setter overwrites it, so values survive restarts. Most keys are the property names taken with
 * nameof, so renaming such a property leaves earlier saved values unreachable. The push token
 * setter also forwards a changed token to the push notifications service, the location fields live
 * only in memory, and the host and timeout come from ApiSettings.
 */
using System;
using System.Globalization;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Meldabex.API;
using Meldabex.Core.Models;
using Meldabex.Core.Services;
using Meldabex.Core.Services.Implementation;
using MvvmCross;

namespace Meldabex.Core
{
    public static class AppSettings
    {
        /// <summary>
        /// Token and HideOnboarding use these fixed keys instead of their property names;
        /// HideOnboarding is stored under FIRST_RUN_KEY.
        /// </summary>
        const string TOKEN_KEY = "token_key";
        const string FIRST_RUN_KEY = "first_run_key";

        /// <summary>
        /// Evaluated on every access rather than cached, so each property goes to the current
        /// settings store.
        /// </summary>
        static ISettings Instance => CrossSettings.Current;

        public static string Token
        {
            get => Instance.GetValueOrDefault(TOKEN_KEY, string.Empty);
            set => Instance.AddOrUpdateValue(TOKEN_KEY, value);
        }

        public static bool StatBlockViewed
        {
            get => Instance.GetValueOrDefault(nameof(StatBlockViewed), false);
            set => Instance.AddOrUpdateValue(nameof(StatBlockViewed), value);
        }

        public static bool HideOnboarding
        {
            get => Instance.GetValueOrDefault(FIRST_RUN_KEY, false);
            set => Instance.AddOrUpdateValue(FIRST_RUN_KEY, value);
        }

        public static int StartCounter
        {
            get => Instance.GetValueOrDefault(nameof(StartCounter), 0);
            set => Instance.AddOrUpdateValue(nameof(StartCounter), value);
        }
        
        public static string Email
        {
            get => Instance.GetValueOrDefault(nameof(Email), string.Empty);
            set => Instance.AddOrUpdateValue(nameof(Email), value);
        }

        public static string Phone
        {
            get => Instance.GetValueOrDefault(nameof(Phone), string.Empty);
            set => Instance.AddOrUpdateValue(nameof(Phone), value);
        }

        public static string EmailCode
        {
            get => Instance.GetValueOrDefault(nameof(EmailCode), string.Empty);
            set => Instance.AddOrUpdateValue(nameof(EmailCode), value);
        }

        public static string PhoneCode
        {
            get => Instance.GetValueOrDefault(nameof(PhoneCode), string.Empty);
            set => Instance.AddOrUpdateValue(nameof(PhoneCode), value);
        }
        
        public static CultureInfo SettingsCulture
        {
            get
            {
                // The culture is stored by name, for example "en-US", and rebuilt with new
                // CultureInfo; an empty stored value, the default, falls back to the device UI
                // culture. IsNullOrEmpty here is the IEnumerable extension, applied to the
                // string's characters.
                var cultureStr = Instance.GetValueOrDefault(nameof(SettingsCulture), string.Empty);
                return cultureStr.IsNullOrEmpty() ? CultureInfo.CurrentUICulture : new CultureInfo(cultureStr);
            }
            set => Instance.AddOrUpdateValue(nameof(SettingsCulture), value.Name);
        }

        public static bool UserOnMatch
        {
            get => Instance.GetValueOrDefault(nameof(UserOnMatch), false);
            set => Instance.AddOrUpdateValue(nameof(UserOnMatch), value);
        }

        public static bool IsStadiumServicesAvailable
        {
            get => Instance.GetValueOrDefault(nameof(IsStadiumServicesAvailable), false);
            set => Instance.AddOrUpdateValue(nameof(IsStadiumServicesAvailable), value);
        }

        public static bool MatchCenterAvailable
        {
            get => Instance.GetValueOrDefault(nameof(MatchCenterAvailable), false);
            set => Instance.AddOrUpdateValue(nameof(MatchCenterAvailable), value);
        }

        public static string MatchCenterId
        {
            // Unlike the other strings, this one defaults to null when nothing was saved.
            get => Instance.GetValueOrDefault(nameof(MatchCenterId), null);
            set => Instance.AddOrUpdateValue(nameof(MatchCenterId), value);
        }

        public static string PushToken
        {
            get => Instance.GetValueOrDefault(nameof(PushToken), "");
            set
            {
                // Storing and re-registering happen only when the token differs from the saved
                // one, so setting the same token again does nothing.
                if (Instance.GetValueOrDefault(nameof(PushToken), "") != value)
                {
                    Instance.AddOrUpdateValue(nameof(PushToken), value);

                    try
                    {
                        // The registration runs now if the push service is already in the
                        // container, or later once App.Initialize registers it; any exception
                        // raised here is discarded, and the token stays saved.
                        Mvx.IoCProvider.CallbackWhenRegistered<IPushNotificationsService>(service => service.RegisterDeviceForPushNotificatons(value));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Plain auto-properties, not persisted, so they start at their defaults on every launch.
        /// </summary>
        public static DateTime LastGeoLocationTimeCheck { get; set; }

        public static LocationPosition CurrentLocation { get; set; }

        public static int RequestTimeoutInSeconds => ApiSettings.RequestTimeoutInSeconds;

        public static string Host => ApiSettings.Host;
    }
}
