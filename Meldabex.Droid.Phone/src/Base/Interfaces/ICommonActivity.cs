/*
 * Activity services behind one interface: fragment manager, active state, keyboard show and hide,
 * and toasts, which are short by default.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Meldabex.Droid.Phone.Base.Interfaces {
    public interface ICommonActivity {
        FragmentManager SupportFragmentManager { get; }

        bool IsActive { get; }

        void HideKeyboard();

        void ShowKeyboard(View view);

        void ShowToast(string message, ToastLength length = ToastLength.Short);
    }
}
