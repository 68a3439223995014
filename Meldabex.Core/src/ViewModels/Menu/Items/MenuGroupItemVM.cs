/*
 * Groups menu entries under a title. HasItems is false both when the list is null and when it is
 * empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldabex.Core.ViewModels.Menu.Items
{
    public class MenuGroupItemVM
    {
        public string Title { get; set; }
        public List<MenuItemVM> Items { get; set; }

        public bool HasItems
        {
            get
            {
                var items = Items;
                if (items == null) return false;
                return items.Any();
            }
        }
    }
}
