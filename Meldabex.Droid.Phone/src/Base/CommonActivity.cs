using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Base.Interfaces;

namespace Meldabex.Droid.Phone.Base
{
    /// <summary>
    /// Base of the app's activities: lets the presenter and fragments reach the fragment
    /// manager, keyboard and toasts. Active from resume until pause, the span in which fragment
    /// transactions may commit at once.
    /// </summary>
    public abstract partial class CommonActivity<TViewModel> : MvxAppCompatActivity<TViewModel>, ICommonActivity where TViewModel : class, IMvxViewModel
    {
        public bool IsActive { get; private set; }

        /// <summary>
        /// The view the keyboard types into while it is shown; null when it is hidden.
        /// </summary>
        public View KeyboardView { get; private set; }

        protected override void OnResume()
        {
            base.OnResume();
            IsActive = true;
        }

        protected override void OnPause()
        {
            IsActive = false;
            base.OnPause();
        }

        public void HideKeyboard()
        {
            KeyboardView = null;
        }

        public void ShowKeyboard(View view)
        {
            KeyboardView = view;
        }

        public void ShowToast(string message, ToastLength length = ToastLength.Short)
        {
            Toast.MakeText(this, message, length).Show();
        }
    }
}
