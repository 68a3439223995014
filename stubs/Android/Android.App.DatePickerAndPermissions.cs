// Stand-in for Android.App.DatePickerDialog, Android.Widget.DatePicker, Android.Content.PM.Permission and Android.Manifest of Xamarin.Android (not served here): written from this app's callers.
using Android.Content;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// A dialog for picking a date, opened on year, month (0-based) and day. No screen here:
    /// PickDate is the user's choice, which the listener receives.
    /// </summary>
    public partial class DatePickerDialog : Dialog
    {
        private readonly IOnDateSetListener _listener;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            _listener = listener;
            DatePicker = new DatePicker(context) { Year = year, Month = month, DayOfMonth = dayOfMonth };
        }

        public DatePicker DatePicker { get; }

        public void PickDate(int year, int month, int dayOfMonth)
        {
            DatePicker.Year = year;
            DatePicker.Month = month;
            DatePicker.DayOfMonth = dayOfMonth;
            _listener?.OnDateSet(DatePicker, year, month, dayOfMonth);
            Dismiss();
        }

        public partial interface IOnDateSetListener : Android.Runtime.IJavaObject
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }
}

namespace Android.Widget
{
    /// <summary>A date as a picker holds it: Month is 0-based.</summary>
    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
        }

        public int Year { get; set; }

        public int Month { get; set; }

        public int DayOfMonth { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android
{
    public static partial class Manifest
    {
        public static partial class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace AndroidX.Core.Content
{
    public static partial class ContextCompat
    {
        /// <summary>The runtime permissions the user granted this app (none until granted).</summary>
        public static System.Collections.Generic.ISet<string> GrantedPermissions { get; } = new System.Collections.Generic.HashSet<string>();

        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission)
        {
            lock (GrantedPermissions)
                return GrantedPermissions.Contains(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
        }
    }
}
