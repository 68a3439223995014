// Stand-in for AndroidX.AppCompat (AndroidX.AppCompat.App, AndroidX.AppCompat.Widget; not served here): written from this app's callers.
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    /// <summary>An activity with an action bar taken from a toolbar of its content.</summary>
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity()
        {
        }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            // The toolbar itself is left as it is. In AppCompat, the toolbar becomes the
            // activity's action bar and shows its title, menu and navigation button.
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
        }
    }

    /// <summary>The action bar's settings, as plain state.</summary>
    public partial class ActionBar : Java.Lang.Object
    {
        public ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            Toolbar = toolbar;
        }

        public AndroidX.AppCompat.Widget.Toolbar Toolbar { get; }

        public bool IsShowing { get; private set; } = true;

        public bool DisplayShowTitleEnabled { get; private set; } = true;

        public bool DisplayHomeAsUpEnabled { get; private set; }

        public bool HomeButtonEnabled { get; private set; }

        public int HomeAsUpIndicator { get; private set; }

        public void Show() => IsShowing = true;

        public void Hide() => IsShowing = false;

        public void SetDisplayShowTitleEnabled(bool showTitle) => DisplayShowTitleEnabled = showTitle;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;

        public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;

        public void SetHomeAsUpIndicator(int resId) => HomeAsUpIndicator = resId;
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }
}
