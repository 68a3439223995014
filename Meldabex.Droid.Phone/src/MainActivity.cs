using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Meldabex.Core;
using Meldabex.Core.Messages;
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
    /// is resumed, since the presenter only navigates in an active activity. The account
    /// activation link (DeeplinksConst) arrives the same way; Google's sign-in screen answers
    /// here too (OnActivityResult).
    /// </summary>
    [Activity(MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = DeeplinksConst.URL_SCHEME, DataHost = DeeplinksConst.ACTIVATE_URL)]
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
            {
                HandleNotificationIntent(intent);
                HandleActivationLink(intent);
            }
        }

        /// <summary>
        /// GoogleService starts Google's sign-in with request code 101; its answer carries the
        /// account picked (none when the user backed out).
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 101)
                GoogleService.Instance.OnCompleted(Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInResultFromIntent(data)?.SignInAccount);
        }

        /// <summary>
        /// The activation link (DeeplinksConst: scheme://activate?code=...&amp;type=0 for e-mail, 1 for
        /// phone): the code is kept where the menu reads it, and the menu is told to finish the
        /// activation.
        /// </summary>
        private void HandleActivationLink(Intent intent)
        {
            var link = intent.Data;
            if (link?.Scheme != DeeplinksConst.URL_SCHEME || link.Host != DeeplinksConst.ACTIVATE_URL)
                return;

            var code = link.GetQueryParameter(DeeplinksConst.ACTIVATE_URL_CODE_PARAM);
            var type = link.GetQueryParameter(DeeplinksConst.ACTIVATE_URL_TYPE_PARAM);
            if (type == DeeplinksConst.ACTIVATE_URL_TYPE_EMAIL)
                AppSettings.EmailCode = code;
            else if (type == DeeplinksConst.ACTIVATE_URL_TYPE_PHONE)
                AppSettings.PhoneCode = code;
            else
                return;

            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ActivationNeededMessage(this));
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
