/*
 * Bindable linear layout whose adapter is an IBindableLinearLayoutAdapter and can be replaced.
 */
using MvvmCross.Platforms.Android.Binding.Views;

namespace Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout {
    public interface IBindableLinearLayout : IMvxWithChangeAdapter {
        IBindableLinearLayoutAdapter Adapter { get; set; }
    }
}
