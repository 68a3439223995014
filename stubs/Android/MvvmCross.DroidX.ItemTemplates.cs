// Stand-in for MvvmCross.DroidX.RecyclerView.ItemTemplates.MvxTemplateSelector (not served here): written from this app's callers.
namespace MvvmCross.DroidX.RecyclerView.ItemTemplates
{
    /// <summary>A template selector for items of one type: the subclass picks each item's view type and each view type's layout.</summary>
    public abstract partial class MvxTemplateSelector<TItem> : IMvxTemplateSelector where TItem : class
    {
        public int ItemTemplateId { get; set; }

        public abstract int GetItemLayoutId(int fromViewType);

        /// <summary>An item of another type gets the view type of a null item.</summary>
        public int GetItemViewType(object forItemObject) => SelectItemViewType(forItemObject as TItem);

        protected abstract int SelectItemViewType(TItem forItemObject);
    }
}
