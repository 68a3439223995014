// Stand-in for AndroidX.RecyclerView (AndroidX.RecyclerView.Widget; not served here): written from this app's callers.
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>A list view; its layout manager says how items are placed (nothing is drawn).</summary>
    public partial class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context)
        {
        }

        public LayoutManager CurrentLayoutManager { get; private set; }

        public void SetLayoutManager(LayoutManager layout)
        {
            CurrentLayoutManager = layout;
            // A layout manager that already belongs to another RecyclerView is silently moved
            // here. AndroidX throws IllegalArgumentException in that case.
            if (layout != null)
                layout.RecyclerView = this;
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
        }
    }

    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }
    }

    public partial class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }
}
