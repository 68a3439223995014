/*
 * Builds activity PendingIntents. On Android 12 (API S) and later, a mutability flag is mandatory,
 * so Immutable is added to the caller's flags there; older versions use the flags unchanged.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Meldabex.Droid.Phone.Helpers
{
    public static class PendingIntentHelper
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.S)
            {
                return PendingIntent.GetActivity(context, requestCode, intent, flags);
            }

            return PendingIntent.GetActivity(context, requestCode, intent, flags | PendingIntentFlags.Immutable);
        }
    }
}
