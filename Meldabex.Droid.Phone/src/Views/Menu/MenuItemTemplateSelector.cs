/*
 * Picks the layout for each menu row, group header and footer. Each view type is itself a layout
 * resource id, so GetItemLayoutId returns it unchanged.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Core.ViewModels.Menu.Items;
using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Droid.Phone.Adapters.FlatGroupAdapter;

namespace Meldabex.Droid.Phone.Views.Menu
{
    public class MenuItemTemplateSelector : MvxTemplateSelector<MenuItemVM>, IFlatGroupMvxTemplateSelector
    {
        public int GetFooterViewType(object forItemObject)
        {
            // Any titled item or group, plain or grouped, gets -1 instead of the footer layout.
            // Items without a title get the shared header/footer layout.
            if (forItemObject is MenuItemVM item && !string.IsNullOrEmpty(item.Title))
                return -1;

            if (forItemObject is MenuGroupItemVM item2 && !string.IsNullOrEmpty(item2.Title))
                return -1;

            return Resource.Layout.menu_header_footer_view;
        }

        public int GetHeaderViewType(object forItemObject)
        {
            return Resource.Layout.menu_header_footer_view;
        }

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(MenuItemVM forItemObject)
        {
            // Search rows get the search layout, User and HintUser share the user layout, and
            // every other type falls back to menu_item.
            if (forItemObject.Type == MenuItemType.Search)
                return Resource.Layout.menu_item_search;

            if (forItemObject.Type == MenuItemType.User || forItemObject.Type == MenuItemType.HintUser)
                return Resource.Layout.menu_item_user;

            return Resource.Layout.menu_item;
        }
    }
}
