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

        public bool HasNotifications { get; set; }

        /// <summary>
        /// Called after HasNotifications changed while the screen is shown; screens with a badge
        /// redraw it here.
        /// </summary>
        public virtual void NotificationStateChanged()
        {
        }
    }
}
