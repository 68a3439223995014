/*
 * Reports identity and version facts about the installed app and the device, and opens the system
 * settings page for the app's notifications. Version strings are read from the PackageManager on
 * every access. The Token is a random GUID created once and then kept in DroidSettings, and
 * DeviceInfo bundles all of these values into one JSON string.
 */
using System;
using AndroidX.Core.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Newtonsoft.Json;
using Microsoft.Maui.Storage;
using Meldabex.Droid.Phone.Settings;
using Meldabex.Core.Models;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class DeviceService : IDeviceService
    {
        static string GetVersionName()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        static string GetVersionCode()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode.ToString();
        }

        /// <summary>
        /// Example result: versionCode: 57 versionName: 2.3.1. Each of the two parts does its own
        /// package lookup.
        /// </summary>
        public string AppVersion => $"versionCode: {GetVersionCode()} versionName: {GetVersionName()}";

        public string OSVersion => $"model:{Build.Model} version:{Build.VERSION.Sdk} versionRelease:{Build.VERSION.Release}";
        public string PackageName
        {
            get
            {
                var context = Android.App.Application.Context;
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).PackageName;
            }
        }
        public PlatformType Platform => PlatformType.Android;
        public string Token
        {
            get
            {
                // DroidSettings yields an empty string when nothing is stored, so empty and null
                // both lead to a new GUID. That GUID is saved so later reads return the same
                // value.
                var id = DroidSettings.DeviceId;
                if (!string.IsNullOrEmpty(id)) return id;

                id = Guid.NewGuid().ToString();
                DroidSettings.DeviceId = id;

                return id;
            }
        }

        /// <summary>
        /// Reading Token here can create and persist the device id on first use; the JSON property
        /// names follow the anonymous object's member names.
        /// </summary>
        public string DeviceInfo => JsonConvert.SerializeObject(new { Platform = Platform.ToString(), Token, OSVersion, AppVersion, PackageName });

        public bool GetApplicationNotificationSettings()
        {
            return NotificationManagerCompat.From(global::Android.App.Application.Context).AreNotificationsEnabled();
        }

        public void OpenAppSettings()
        {
            // From API 26 (Android O) the settings screen can open on the app's notification
            // channel, using the same channel id string LocalNotificationService creates. NewTask
            // is required because the activity is started from the application context, not from
            // an Activity.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Intent i = new Intent(global::Android.Provider.Settings.ActionAppNotificationSettings);
                var intent = i.AddFlags(ActivityFlags.NewTask)
                             .PutExtra(global::Android.Provider.Settings.ExtraAppPackage, PackageName)
                             .PutExtra(global::Android.Provider.Settings.ExtraChannelId, "ru.garlevan.android");
                global::Android.App.Application.Context.StartActivity(intent);
            }
            else
            {
                // Older releases have no channel screen, so the app's details page is opened
                // through a package: URI instead.
                Intent intent = new Intent()
                                   .SetAction(global::Android.Provider.Settings.ActionApplicationDetailsSettings)
                                   .AddFlags(ActivityFlags.NewTask)
                                   .SetData(Android.Net.Uri.Parse("package:" + PackageName));
                global::Android.App.Application.Context.StartActivity(intent);
            }
        }
    }
}
