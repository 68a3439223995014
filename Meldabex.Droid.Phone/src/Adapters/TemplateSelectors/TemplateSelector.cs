using System;
using System.Collections.Generic;

namespace Meldabex.Droid.Phone.Adapters.TemplateSelectors
{
    /// <summary>
    /// Template selector filled with AddElement: each view model type gets its own view type, with
    /// the layout and the view holder type made for it. View types are numbered in the order the
    /// elements are added, so two view model types may share a layout with different holders.
    /// </summary>
    public class TemplateSelector : ITemplateSelector
    {
        /// <summary>View type → layout resource id.</summary>
        protected readonly Dictionary<int, int> viewTypeIdToResourceIdMappings = new Dictionary<int, int>();

        /// <summary>View type → view holder type.</summary>
        protected readonly Dictionary<int, Type> viewTypeIdToViewHolderTypeMappings = new Dictionary<int, Type>();

        /// <summary>View model type → view type.</summary>
        protected readonly Dictionary<Type, int> viewModelTypeToViewTypeIdMappings = new Dictionary<Type, int>();

        public int ItemTemplateId { get; set; }

        /// <summary>
        /// Items of TViewModel get a view type of their own, shown with the layout and made into a
        /// THolder (built with the view and a binding context). Adding a type again replaces it.
        /// </summary>
        public TemplateSelector AddElement<TViewModel, THolder>(int layoutResourceId)
        {
            var viewType = viewTypeIdToResourceIdMappings.Count;
            viewTypeIdToResourceIdMappings[viewType] = layoutResourceId;
            viewTypeIdToViewHolderTypeMappings[viewType] = typeof(THolder);
            viewModelTypeToViewTypeIdMappings[typeof(TViewModel)] = viewType;
            return this;
        }

        /// <summary>
        /// The view type of the item's type, or of its nearest base type that was added; -1 for an
        /// item of no added type. A null item throws NullReferenceException.
        /// </summary>
        public virtual int GetItemViewType(object forItemObject)
        {
            for (var type = forItemObject.GetType(); type != null; type = type.BaseType)
            {
                if (viewModelTypeToViewTypeIdMappings.TryGetValue(type, out var viewType))
                    return viewType;
            }

            return -1;
        }

        /// <summary>
        /// The layout of the view type. A value that is no view type of this selector is taken as
        /// a layout id already and given back as it is.
        /// </summary>
        public virtual int GetItemLayoutId(int fromViewType)
            => viewTypeIdToResourceIdMappings.TryGetValue(fromViewType, out var layout) ? layout : fromViewType;

        /// <summary>The holder type of the view type; an unknown view type throws.</summary>
        public virtual Type GetItemViewHolderType(int templateId)
            => viewTypeIdToViewHolderTypeMappings.TryGetValue(templateId, out var holderType)
                ? holderType
                : throw new ArgumentException($"No view holder for view type {templateId}", nameof(templateId));
    }
}
