using Android.Views;

namespace Meldabex.Droid.Phone.Views.Discount
{
    /// <summary>
    /// Puts MainActivity's keyboard mode back after a screen changed it: the activity declares
    /// none, so it is the system's default.
    /// </summary>
    public static class MainActivityExtensions
    {
        public static void SetupDefaultSoftInputMode(this MainActivity activity)
        {
            activity.Window.SetSoftInputMode(SoftInput.StateUnspecified | SoftInput.AdjustUnspecified);
        }
    }
}
