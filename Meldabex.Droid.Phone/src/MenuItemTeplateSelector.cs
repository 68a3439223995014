/*
 * Picks the row layout for each menu item in an MvvmCross RecyclerView, using the layout resource
 * id itself as the view type.
 */
using Android.Views;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Core.ViewModels.Menu.Items;

namespace Meldabex.Droid.Phone
{
    public class MenuItemTeplateSelector : IMvxTemplateSelector
    {
        #region IMvxTemplateSelector implementation

        public int ItemTemplateId { get; set; }

        /// <summary>
        /// Identity mapping, because the view type is already the layout id.
        /// </summary>
        public int GetItemLayoutId(int fromViewType) => fromViewType;

        public int GetItemViewType(object forItemObject)
        {
            if (forItemObject is UserMenuItemVM)
            {
                return Resource.Layout.row_menu_view_user;
            }
            else
            {
                return Resource.Layout.row_menu_view;
            }
        }

        #endregion
    }
}
