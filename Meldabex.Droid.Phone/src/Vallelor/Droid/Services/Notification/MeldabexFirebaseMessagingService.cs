/*
 * Receives Firebase Cloud Messaging data pushes, turns them into Android status-bar notifications
 * and stores refreshed push tokens in AppSettings. OnMessageReceived reads the "id" entry to
 * choose one of two payload readers. ShowManzanaNotification and ShowCommanNotification each map
 * their own keys onto the same call to SheduleNotification. That method builds a MainActivity
 * intent carrying the text, id and links, optionally downloads a large image, and posts the
 * notification under a number derived from the id. The two Obsolete methods instead build a popup
 * or web intent directly.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Util;
using AndroidX.Core.App;
using Firebase.Messaging;
using Microsoft.AppCenter.Analytics;
using Meldabex.Core.Resources.Global;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Helpers;
using Color = Android.Graphics.Color;
using String = System.String;
using Task = System.Threading.Tasks.Task;
using Meldabex.Core;

namespace Vallelor.Droid.Services.Notification
{
    /// <summary>
    /// The service is exported and filtered on the messaging event action so that Firebase delivers
    /// incoming messages and token refreshes to it.
    /// </summary>
    [Service(Exported = true)]
    [IntentFilter(new[] {"com.google.firebase.MESSAGING_EVENT"})]
    public class MeldabexFirebaseMessagingService : FirebaseMessagingService
    {
        #region Constants

        public const string MAIN_THEME_COLOR = "#03A8E5";
        public const string NOTIFICATION_CHANNEL_ID = "ru.garlevan.android";
        public const string NOTIFICATION_DEEPLINK_KEY = "deeplink";
        public const string NOTIFICATION_TEXT_KEY = "notification_text";
        public const string NOTIFICATION_ID_KEY = "id";
        public const string NOTIFICATION_WEBURL_KEY = "webUrl";
        public const string NOTIFICATION_REMOTE_KEY = "notification_remote";
        public const string NOTIFICATION_AFTER_PUSH_PRESS = "notification_after_push_press";
        public const string NOTIFICATION_PUSH_TOKEN = "notification_push_token";

        private const string DEFAULT_MAZANA_PUSH_ID = "1";
        private const string TAG = nameof(MeldabexFirebaseMessagingService);

        #endregion

        #region Properties

        // This is the fallback notification title, read from GlobalResources when each service
        // instance is created.
        private string APP_TITLE = GlobalResources.FC_Meldabex;

        #endregion

        #region FirebaseMessagingService implementation

        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(TAG, "FCM message recieved");
            Log.Debug(TAG, $"From: {message.From}");
            Log.Debug(TAG, $"Notification Message Body: {message.GetNotification()?.Body}");

            // Only the data payload is used. A message that carries only a notification part is
            // logged and not shown by this method.
            if (message.Data != null && !message.Data.IsNullOrEmpty())
            {
                message.Data.TryGetValue(NOTIFICATION_ID_KEY, out string id);
                // A data message without a non-empty "id" entry is dropped.
                if (id.IsNullOrEmpty()) return;

                // An id equal to DEFAULT_MAZANA_PUSH_ID selects the reader for the
                // title/body/applink/image_url keys. Any other id selects the reader for
                // msg/body/deeplink/webUrl/imageUrl.
                if (id == DEFAULT_MAZANA_PUSH_ID)
                    ShowManzanaNotification(message);
                else
                    ShowCommanNotification(message);
            }
        }

        #endregion

        #region Protected

        // Null or empty input returns false. Otherwise the string must be a well-formed absolute
        // URI, so a relative path such as "/offers" returns false.
        protected static bool IsWebUrl(string webUrl)
        {
            if (webUrl.IsNullOrEmpty()) return false;
            
            return Uri.IsWellFormedUriString(webUrl, UriKind.Absolute);
        }

        [Obsolete]
        private bool ExecuteDirectPopUpIntent(string message, string id, string deeplink)
        {
            try
            {
                var currentTopActivity = MainApplication.TopActivity as MainActivity;
                // The method returns false without doing anything when the top activity is not a
                // MainActivity, and also when starting it throws.
                if (currentTopActivity == null) return false;

                var deeplinkIntent = new Intent(currentTopActivity.ApplicationContext, typeof(MainActivity));
                deeplinkIntent.SetFlags(ActivityFlags.SingleTop);
                deeplinkIntent.SetAction(Guid.NewGuid().ToString());
                deeplinkIntent.PutExtra(NOTIFICATION_DEEPLINK_KEY, deeplink);
                deeplinkIntent.PutExtra(NOTIFICATION_AFTER_PUSH_PRESS, false);
                deeplinkIntent.PutExtra(NOTIFICATION_TEXT_KEY, message);
                deeplinkIntent.PutExtra(NOTIFICATION_ID_KEY, id);
                deeplinkIntent.PutExtra(NOTIFICATION_REMOTE_KEY, true);
                currentTopActivity.StartActivity(deeplinkIntent);
                return true;
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string> {{"Exception", ex.Message}};
                if (deeplink != null)
                    attributes.Add("Deeplink", deeplink);

                Analytics.TrackEvent("Ошибка при обработке пуша с deeplink & popup=true", attributes);
            }

            return false;
        }

        [Obsolete]
        private bool ExecuteWebUrlPopUpIntent(string title, string message, string id, string webUrl)
        {
            var webIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(webUrl));
            webIntent.SetFlags(ActivityFlags.SingleTop);
            // Tapping this notification opens webUrl with the system VIEW action instead of going
            // back into MainActivity.
            var webPendingIntent = PendingIntentHelper.GetActivity(Application.Context, 3,
                webIntent, PendingIntentFlags.UpdateCurrent);

            var icon = Resource.Drawable.push_notification;

            var notification = new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_ID)
                .SetAutoCancel(true)
                .SetContentIntent(webPendingIntent)
                .SetContentTitle(title.IsNullOrEmtpy() ? APP_TITLE : title)
                .SetContentText(message)
                .SetSmallIcon(icon)
                .SetChannelId(NOTIFICATION_CHANNEL_ID)
                .SetColor(Color.ParseColor(MAIN_THEME_COLOR).ToArgb())
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(message).SetBigContentTitle(title))
                .SetDefaults((int) NotificationDefaults.All)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                .SetVibrate(new long[] {300}).Build();

            notification.Flags = NotificationFlags.AutoCancel;

            var notificationManager = (NotificationManager) Application.Context.GetSystemService("notification");
            // Notification channels exist only from API 26. Creating a channel with an existing id
            // does not create a duplicate.
            if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.O)
            {
                var notificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, " ",
                    NotificationImportance.High);
                notificationManager.CreateNotificationChannel(notificationChannel);
            }

            // The notification number is id.GetHashCode(), so within the running process two
            // pushes with the same id share one notification and the later one replaces the
            // earlier.
            notificationManager.Notify(id.GetHashCode(), notification);

            return true;
        }

        // Every push tap returns to MainActivity, with NOTIFICATION_AFTER_PUSH_PRESS set to true
        // and NOTIFICATION_REMOTE_KEY set to true. The web URL extra is always put, even when it
        // is null, but the deeplink extra is added only when it is non-empty.
        private void SheduleNotification(string title, string message, string id, string deeplink, string webUrl, string imageUrl)
        {
            var deeplinkIntent = new Intent(Application.Context, typeof(MainActivity));
            deeplinkIntent.SetFlags(ActivityFlags.SingleTop);
            // A new random action makes each intent unequal to earlier ones. Pending intents with
            // request code 2 are then not matched as the same one, and UpdateCurrent does not
            // overwrite the extras of a notification that is already shown.
            deeplinkIntent.SetAction(Guid.NewGuid().ToString());
            deeplinkIntent.PutExtra(NOTIFICATION_TEXT_KEY, message);
            deeplinkIntent.PutExtra(NOTIFICATION_ID_KEY, id);
            deeplinkIntent.PutExtra(NOTIFICATION_WEBURL_KEY, webUrl);
            deeplinkIntent.PutExtra(NOTIFICATION_REMOTE_KEY, true);
            deeplinkIntent.PutExtra(NOTIFICATION_AFTER_PUSH_PRESS, true);
            if (!String.IsNullOrEmpty(deeplink))
                deeplinkIntent.PutExtra(NOTIFICATION_DEEPLINK_KEY, deeplink);

            var deeplinkPendingIntent = PendingIntentHelper.GetActivity(Application.Context, 2,
                deeplinkIntent, PendingIntentFlags.UpdateCurrent);

            var icon = Resource.Drawable.push_notification;

            var builder = new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_ID)
                .SetAutoCancel(true)
                .SetContentIntent(deeplinkPendingIntent)
                .SetContentTitle(title.IsNullOrEmtpy() ? APP_TITLE : title)
                .SetContentText(message)
                .SetSmallIcon(icon)
                .SetChannelId(NOTIFICATION_CHANNEL_ID)
                .SetPriority(NotificationCompat.PriorityMax)
                .SetColor(Color.ParseColor(MAIN_THEME_COLOR).ToArgb())
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(message).SetBigContentTitle(title))
                .SetDefaults((int) NotificationDefaults.All)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                .SetVibrate(new long[] {300});

            // The image is downloaded synchronously on the calling thread. Any exception while
            // connecting or decoding is swallowed, and the notification keeps its BigTextStyle.
            if (!string.IsNullOrEmpty(imageUrl))
            {
                try
                {
                    var url = new Java.Net.URL(imageUrl);
                    var connection = (Java.Net.HttpURLConnection)url.OpenConnection();
                    connection.DoInput = true;
                    connection.Connect();
                    var input = connection.InputStream;
                    var imageBitmap = BitmapFactory.DecodeStream(input);
                    var bigPictureStyle = new NotificationCompat.BigPictureStyle()
                        .BigPicture(imageBitmap)
                        .SetSummaryText(message);
                    connection.Dispose();
                    // When the download succeeds, BigPictureStyle replaces the big-text style set
                    // above, and the message becomes the summary line.
                    builder.SetStyle(bigPictureStyle);
                }
                catch { }
            }

            var notification = builder.Build();
            notification.Flags = NotificationFlags.AutoCancel;
            var notificationManager = (NotificationManager)Application.Context.GetSystemService("notification");
            if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.O)
            {
                var notificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, " ",
                    NotificationImportance.High);
                notificationManager.CreateNotificationChannel(notificationChannel);
            }

            notificationManager.Notify(id.GetHashCode(), notification);
        }

        // A null token is ignored. Otherwise it is written to AppSettings.PushToken on a
        // thread-pool task that is not awaited, so the write may finish after this method returns.
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            if (token == null) return;
            
            Task.Run(() =>
            {
                var v = token;
                AppSettings.PushToken = v;
                return v;
            });
        }

        protected void ShowCommanNotification(RemoteMessage message)
        {
            // A TryGetValue miss sets its out value to null, so every field whose key is absent
            // stays null.
            string id = null, deeplink = null, webUrl = null, imageUrl = null;
            string messageTitle = null, messageBody = null;

            if (!message.Data.IsNullOrEmpty())
            {
                //remote message
                message.Data.TryGetValue("msg", out messageTitle);
                message.Data.TryGetValue("body", out messageBody);
                message.Data.TryGetValue(NOTIFICATION_ID_KEY, out id);

                //extra
                message.Data.TryGetValue(NOTIFICATION_DEEPLINK_KEY, out deeplink);
                message.Data.TryGetValue(NOTIFICATION_WEBURL_KEY, out webUrl);
                message.Data.TryGetValue("imageUrl", out imageUrl);
            }

            // A push whose "msg" title counts as empty under IsNullOrEmtpy is not shown at all.
            // The other reader still posts its notification and relies on the APP_TITLE fallback
            // instead.
            if (!messageTitle.IsNullOrEmtpy())
            {
                SheduleNotification(messageTitle, messageBody, id, deeplink, webUrl, imageUrl);
            }
        }

        protected void ShowManzanaNotification(RemoteMessage message)
        {
            // The id is never read from the payload here, so it stays empty and all notifications
            // of this kind get the same number, each replacing the last. The other empty-string
            // defaults last only while Data is empty, because a missed TryGetValue sets its out
            // value to null.
            string id = string.Empty, deeplink = null, webUrl = null, imageUrl = null;
            string messageTitle = string.Empty, messageBody = string.Empty;

            if (!message.Data.IsNullOrEmpty())
            {
                //remote message
                message.Data.TryGetValue("title", out messageTitle);
                message.Data.TryGetValue("body", out messageBody);

                //extra
                message.Data.TryGetValue("applink", out deeplink);
                message.Data.TryGetValue("image_url", out imageUrl);
            }

            if (!deeplink.IsNullOrEmtpy())
            {
                var isWeb = deeplink.StartsWith("http") || deeplink.StartsWith("https");
                if (isWeb)
                {
                    webUrl = deeplink;
                    deeplink = string.Empty;
                }
            }

            SheduleNotification(messageTitle, messageBody, id, deeplink, webUrl, imageUrl);
        }
        #endregion
    }
}
