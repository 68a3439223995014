/*
 * Adapter for the bindable linear layout that raises change events and holds a settable
 * ITemplateSelector.
 */
using MvvmCross.Platforms.Android.Binding.Views;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

namespace Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout {
    public interface IBindableLinearLayoutAdapter : IMvxAdapterWithChangedEvent {
        ITemplateSelector ItemTemplateSelector {
            get;
            set;
        }
    }
}
