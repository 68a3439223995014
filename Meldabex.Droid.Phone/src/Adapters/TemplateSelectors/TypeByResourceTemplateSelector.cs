using Android.Views;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Exceptions;
using System;
using System.Linq;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Adapters.TemplateSelectors
{
    /// <summary>
    /// Возвращает тип ViewHolder'а для ресурса
    /// </summary>
    public class TypeByResourceTemplateSelector : TemplateSelector,
                                                  ITypeByResourceTemplateSelector
    {
        /// <summary>
        /// An item's view type is its layout, the resource its holder type is found by; -1 for an
        /// item of no added type.
        /// </summary>
        public override int GetItemViewType(object forItemObject)
        {
            var viewType = base.GetItemViewType(forItemObject);
            return viewType < 0 ? viewType : GetItemLayoutId(viewType);
        }

        /// <summary>
        /// Reverse lookup from layout to view type. If several view types share the layout, the
        /// first match wins. If none matches, view type 0 is passed on.
        /// </summary>
        public virtual Type GetItemViewHolderTypeByResource(int viewResource)
        {
            var viewType = viewTypeIdToResourceIdMappings.FirstOrDefault(pair => pair.Value == viewResource).Key;

            return GetItemViewHolderType(viewType);
        }
    }
}
