/*
 * Holder that accepts a shared RecyclerView pool and reports a visible recycled-view count.
 */
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Adapters {
    public interface INestedCardViewHolder {
        int RecycledViewsVisibleCount { get; }
        void SetRecycledViewPool(RecyclerView.RecycledViewPool viewPool);
    }
}
