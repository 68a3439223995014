/*
 * Template selector that can also tell whether a view type is a header.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace Meldabex.Droid.Phone.Adapters.NestedViewModelGroupingAdapter {
    public interface INestedGroupMvxTemplateSelector : IMvxTemplateSelector {
        bool IsHeader(int fromViewType);
    }
}
