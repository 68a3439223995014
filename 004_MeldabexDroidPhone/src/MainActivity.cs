using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using MvvmCross;
using Meldabex.Core.Services;
using Meldabex.Droid.Phone.Services.Implementation;
using Meldabex.Droid.Phone.Views.TabBar;
using Vallelor.Droid.Services.Notification;

namespace Meldabex.Droid.Phone
{
    /// <summary>
    /// The launcher activity: the tab bar, with the screens in its content frame. A notification
    /// tap brings it back (SingleTop) with the push's extras: its deeplink is opened, and the text
    /// of a push shown as a popup goes to the notification dialog. Both wait until the activity
    /// is resumed, since the presenter only navigates in an active activity.
    /// </summary>
    [Activity(MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : TabBarActivity
    {
        private Intent _intentToHandle;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CreateView();
            _intentToHandle = Intent;
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            _intentToHandle = intent;
        }

        protected override void OnResume()
        {
            base.OnResume();

            var intent = _intentToHandle;
            _intentToHandle = null;
            if (intent != null)
                HandleNotificationIntent(intent);
        }

        private void HandleNotificationIntent(Intent intent)
        {
            var text = intent.GetStringExtra(MeldabexFirebaseMessagingService.NOTIFICATION_TEXT_KEY);
            if (!string.IsNullOrEmpty(text) && !intent.GetBooleanExtra(MeldabexFirebaseMessagingService.NOTIFICATION_AFTER_PUSH_PRESS, true)
                && Mvx.IoCProvider.Resolve<INotificationDialogService>() is NotificationDialogService dialogService)
            {
                dialogService.PendingText = text;
            }

            var deeplink = intent.GetStringExtra(MeldabexFirebaseMessagingService.NOTIFICATION_DEEPLINK_KEY);
            if (!string.IsNullOrEmpty(deeplink))
                Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo(deeplink);
        }
    }
}
