// Stand-in for more of AndroidX.RecyclerView (AndroidX.RecyclerView.Widget; not served here): written from this app's callers (Views: Main, Matches).
using Android.Graphics;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        /// <summary>How far the content is scrolled horizontally, in pixels (ScrollX: nothing is laid out here).</summary>
        public int ComputeHorizontalScrollOffset() => ScrollX;

        public abstract partial class ItemDecoration
        {
            /// <summary>The space to leave around the row's view (outRect: left, top, right, bottom); none by default.</summary>
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
                outRect.Left = 0;
                outRect.Top = 0;
                outRect.Right = 0;
                outRect.Bottom = 0;
            }
        }

        public abstract partial class Adapter
        {
            /// <summary>Whether each item keeps its id across data changes.</summary>
            public bool HasStableIds { get; set; }
        }
    }

    public partial class LinearLayoutManager
    {
        /// <summary>The Java names of the orientations, as some callers write them.</summary>
        public const int HORIZONTAL = Horizontal;

        public const int VERTICAL = Vertical;

        /// <summary>Whether the list is filled from its end (the last item at the bottom).</summary>
        public bool StackFromEnd { get; set; }

        /// <summary>How many items of a nested list are made ahead when it comes into view.</summary>
        public int InitialPrefetchItemCount { get; set; } = 2;

        /// <summary>Whether the children are recycled when the list is detached from its window.</summary>
        public bool RecycleChildrenOnDetach { get; set; }
    }
}
