// Stand-in for the Android part of Acr.UserDialogs (not served here): written from this app's callers.
using Android.App;

namespace Acr.UserDialogs
{
    /// <summary>
    /// UserDialogs.Init(app): on Android the dialogs need the application to find the activity
    /// they show over. The dialogs here (DeviceServices) are recorded, not shown, so Init only
    /// keeps the application.
    /// </summary>
    public static partial class UserDialogsAndroid
    {
        public static Application Application { get; private set; }

        extension(UserDialogs)
        {
            public static void Init(Application application)
            {
                Application = application;
            }
        }
    }
}
