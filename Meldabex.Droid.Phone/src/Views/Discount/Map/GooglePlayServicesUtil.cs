using Android.App;
using Android.Gms.Common;

namespace Meldabex.Droid.Phone.Views.Discount.Map
{
    /// <summary>
    /// What the map needs of Google Play services: available, or why not.
    /// </summary>
    public enum GoogleCheckResult
    {
        Success = 0,
        ServiceMissing = 1,
        ServiceVersionUpdateRequired = 2,
        ServiceDisabled = 3,
        ServiceInvalid = 9,
        ServiceUpdating = 18
    }

    /// <summary>
    /// Checks Google Play services before the discount map is built; the description is empty
    /// when the map can be shown, otherwise it is the text the user is shown instead.
    /// </summary>
    public static class GooglePlayServicesUtil
    {
        public static GoogleCheckResult GetGooglePlayServiceStatus(Activity activity)
        {
            var code = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(activity);
            return System.Enum.IsDefined(typeof(GoogleCheckResult), code) ? (GoogleCheckResult)code : GoogleCheckResult.ServiceInvalid;
        }

        public static string GetDescription(GoogleCheckResult result)
        {
            switch (result)
            {
                case GoogleCheckResult.Success:
                    return string.Empty;
                case GoogleCheckResult.ServiceMissing:
                    return "Google Play services are not installed, so the map cannot be shown.";
                case GoogleCheckResult.ServiceVersionUpdateRequired:
                    return "Google Play services need an update to show the map.";
                case GoogleCheckResult.ServiceUpdating:
                    return "Google Play services are updating; the map will be available when they finish.";
                case GoogleCheckResult.ServiceDisabled:
                    return "Google Play services are turned off, so the map cannot be shown.";
                default:
                    return "Google Play services are not available on this device, so the map cannot be shown.";
            }
        }
    }
}
