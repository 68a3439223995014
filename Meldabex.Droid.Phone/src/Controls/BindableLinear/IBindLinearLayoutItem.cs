/*
 * Bindable linear layout item: owns a binding context, consumes data and holds a content view.
 */
using Android.Views;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Controls.BindableLinear {
    public interface IBindLinearLayoutItem : IMvxBindingContextOwner, IMvxDataConsumer {
        View Content { get; set; }
    }
}
