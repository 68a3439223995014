/*
 * Shows server-provided notifications as local Android notifications that open MainActivity when
 * tapped. SendLocalNotifications skips ids this instance has already posted and passes each new
 * one to SheduleNotification. That method builds the tap intent with the text, id and optional
 * deeplink, wraps it in a PendingIntent, makes sure the high-importance channel exists on Android
 * O and later, then posts the notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Meldabex.API.Models.Notifications;
using Meldabex.Core.Services;
using Meldabex.Droid.Phone.Helpers;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class LocalNotificationService : ILocalNotificationService
    {
        protected IPushNotificationsService PushService => MvvmCross.Mvx.IoCProvider.Resolve<IPushNotificationsService>();

        /// <summary>
        /// Ids already posted. The list only grows and lives in memory, so a repeated id is skipped
        /// by this instance but would be shown again by a new one.
        /// </summary>
        List<string> Sended { get; set; } = new List<string>();

        public void SendLocalNotifications(List<LocalNotificationModel> notifications)
        {
            // A null or empty list is ignored. A duplicate id within one list is posted once,
            // because each id is recorded right after it is scheduled.
            if (notifications != null && notifications.Any())
            {
                foreach (var notification in notifications)
                {
                    if (!Sended.Contains(notification.Id))
                    {
                        SheduleNotification(notification.Title, notification.Text, notification.Id, notification.Ref);
                        Sended.Add(notification.Id);
                    }
                }
            }
        }

        private void SheduleNotification(string title, string message, string id, string deeplink)
        {
            Intent intent = new Intent(Application.Context, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.SingleTop);
            // A random action makes every intent distinct, so PendingIntents sharing request code
            // 2 are not matched to each other and UpdateCurrent cannot overwrite an earlier
            // notification's extras.
            intent.SetAction(Guid.NewGuid().ToString());
            intent.PutExtra("notification_text", message);
            intent.PutExtra("id", id);
            intent.PutExtra("notification_remote", true);
            intent.PutExtra("notification_after_push_press", true);
            if (!deeplink.IsNullOrEmpty())
            {
                intent.PutExtra("deeplink", deeplink);
            }
            PendingIntent pendingIntent = PendingIntentHelper.GetActivity(Application.Context, 2, intent, PendingIntentFlags.UpdateCurrent);

            int icon = Resource.Drawable.ic_notify;

            // Without a title, the collapsed view falls back to a global resource string.
            Notification notification = new NotificationCompat.Builder(Application.Context)
                             .SetAutoCancel(true)
                             .SetContentIntent(pendingIntent)
                             .SetContentTitle(title ?? Core.Resources.Global.GlobalResources.FC_Meldabex)
                             .SetContentText(message)
                             .SetSmallIcon(icon)
                             .SetChannelId("ru.garlevan.android")
                             .SetPriority((int)NotificationPriority.High)
                             .SetColor(Color.ParseColor("#03A8E5").ToArgb())
                             .SetStyle(new NotificationCompat.BigTextStyle().BigText(message).SetBigContentTitle(title))
                             .SetDefaults((int)NotificationDefaults.All)
                             .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                             .SetVibrate(new long[] { 300 })
                             .Build();

            notification.Flags = NotificationFlags.AutoCancel;

            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Creating a channel that already exists keeps the settings the user has changed,
                // so repeating this before every notify leaves those choices in place.
                var chan1 = new NotificationChannel("ru.garlevan.android", " ", NotificationImportance.High);
                notificationManager.CreateNotificationChannel(chan1);
            }

            // The Android notification id is the string id's hash code, so posting the same string
            // id again in this process replaces the earlier notification.
            notificationManager.Notify(id.GetHashCode(), notification);
        }
    }
}
