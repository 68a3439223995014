/*
 * Template selector that also gives separate view types for header and footer rows.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace Meldabex.Droid.Phone.Adapters.FlatGroupAdapter {
    public interface IFlatGroupMvxTemplateSelector : IMvxTemplateSelector {
        int GetHeaderViewType(object forItemObject);
        int GetFooterViewType(object forItemObject);
    }
}
