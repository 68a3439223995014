/*
 * Picks layouts for the flat grouped tables list. View types are layout ids themselves, so
 * GetItemLayoutId returns its argument unchanged.
 */
using Meldabex.Droid.Phone.Adapters.FlatGroupAdapter;

namespace Meldabex.Droid.Phone.Views.Tables
{
    public class TablesVerticalCollectionTemplateSelector : IFlatGroupMvxTemplateSelector
    {
        public int ItemTemplateId { get; set; }

        public int GetFooterViewType(object forItemObject)
        {
            // Every footer uses the same tables footer layout, whatever the group.
            return Resource.Layout.h_contenthost_tables_footer;
        }

        public int GetHeaderViewType(object forItemObject)
        {
            // Team groups use the table body layout as their header; any other group uses the
            // column header layout.
            return forItemObject is Core.ViewModels.Tables.Items.TTTeamGroupItemVm ? Resource.Layout.h_contenthost_tables_list_body : Resource.Layout.h_contenthost_tables_list_header;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        public int GetItemViewType(object forItemObject)
        {
            // Matches get the match row; every other item is drawn as a table row.
            return forItemObject is Core.ViewModels.Matches.Items.MatchItemVM ? Resource.Layout.item_match : Resource.Layout.h_contenthost_tables_list_row;
        }
    }
}
