using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Base.Fragments;
using Meldabex.Droid.Phone.Enums;

namespace Meldabex.Droid.Phone.Views._base
{
    /// <summary>
    /// Base of the app's screens: a CommonFragment that also carries the notification badge
    /// state the presenter hands it and the status bar look it wants.
    /// </summary>
    public partial class MeldabexCommonFragment<TViewModel> : CommonFragment<TViewModel>, IMeldabexCommonFragment where TViewModel : class, IMvxViewModel
    {
        protected MeldabexCommonFragment()
        {
        }

        protected MeldabexCommonFragment(int layoutId) : base(layoutId)
        {
        }

        /// <summary>
        /// Whether this screen sets the status bar to StatusBarType; on unless a screen turns it off.
        /// </summary>
        public bool SetupStatusBar { get; set; } = true;

        public StatusBarType StatusBarType { get; set; }

        /// <summary>
        /// The orientation this screen is shown in (e.g. the photo viewer: portrait).
        /// </summary>
        public Android.Content.PM.ScreenOrientation DefaultScreenOrientation { get; set; }

        public bool HasNotifications { get; set; }

        /// <summary>
        /// Whether the side menu may be opened over this screen; screens without one turn it off.
        /// </summary>
        public bool MenuDrawerAvailable { get; set; } = true;

        /// <summary>
        /// Called after HasNotifications changed while the screen is shown; screens with a badge
        /// redraw it here.
        /// </summary>
        public virtual void NotificationStateChanged()
        {
        }

        /// <summary>
        /// Shows or hides the host activity's bottom tab bar (its tabView).
        /// </summary>
        protected void ChangeBottomTabBarVisibility(bool visible)
        {
            var tabBar = Activity?.FindViewById(Resource.Id.tabView);
            if (tabBar != null)
                tabBar.Visibility = visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }
    }
}
