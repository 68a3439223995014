// Stand-in for scroll views, swipe refresh, grid and snap helpers and item touch helpers of Xamarin.Android, AndroidX and MvvmCross.DroidX (not served here): written from this app's callers (Views/Media, ViewHolders, News, Comments, Main, Matches).
using System;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Android.Widget
{
    /// <summary>A horizontally scrolling container: ScrollX is how far it is scrolled; scrolling tells the view's scroll listeners.</summary>
    public partial class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public int ScrollX { get; private set; }

        /// <summary>No frames here: the scroll ends at once at x (y is ignored by a horizontal view).</summary>
        public void SmoothScrollTo(int x, int y)
        {
            var old = ScrollX;
            ScrollX = Math.Max(0, x);
            if (old != ScrollX)
                OnScrollChanged(ScrollX, 0, old, 0);
        }
    }
}

namespace AndroidX.Core.Widget
{
    /// <summary>A vertically scrolling container: ScrollTo moves it and tells ScrollChange and the view's scroll listeners.</summary>
    public partial class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context) : base(context)
        {
        }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        public void ScrollTo(int x, int y)
        {
            var oldX = ScrollX;
            var oldY = ScrollY;
            ScrollX = Math.Max(0, x);
            ScrollY = Math.Max(0, y);
            if (oldX == ScrollX && oldY == ScrollY)
                return;
            OnScrollChanged(ScrollX, ScrollY, oldX, oldY);
            ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, ScrollX, ScrollY, oldX, oldY));
        }

        public partial class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v;
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public NestedScrollView V { get; }

            public int ScrollX { get; }

            public int ScrollY { get; }

            public int OldScrollX { get; }

            public int OldScrollY { get; }
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        public const int Horizontal = 0;

        public const int Vertical = 1;
    }

    /// <summary>Snaps a list's scrolling to the item nearest its centre.</summary>
    public partial class LinearSnapHelper : SnapHelper
    {
        public LinearSnapHelper()
        {
        }
    }

    /// <summary>Swipe and drag of a list's rows; the callback decides the allowed directions and what a move or swipe does.</summary>
    public partial class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Left = 4;

        public const int Right = 8;

        public const int ActionStateSwipe = 1;

        public abstract partial class Callback : Java.Lang.Object
        {
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            /// <summary>Nothing is drawn here.</summary>
            public virtual void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
            }
        }

        /// <summary>A callback with fixed drag and swipe directions.</summary>
        public abstract partial class SimpleCallback : Callback
        {
            protected SimpleCallback(int dragDirs, int swipeDirs)
            {
                DragDirs = dragDirs;
                SwipeDirs = swipeDirs;
            }

            public int DragDirs { get; }

            public int SwipeDirs { get; }
        }
    }
}

namespace MvvmCross.DroidX
{
    /// <summary>Pull to refresh: Refreshing is whether the spinner shows; RefreshCommand is what a pull runs.</summary>
    public partial class MvxSwipeRefreshLayout : Android.Widget.FrameLayout
    {
        public MvxSwipeRefreshLayout(Context context) : base(context)
        {
        }

        public bool Refreshing { get; set; }

        public ICommand RefreshCommand { get; set; }
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public partial class MvxGuardedGridLayoutManager : GridLayoutManager
    {
        public MvxGuardedGridLayoutManager(Context context, int spanCount) : base(context, spanCount, LinearLayoutManager.Vertical, false)
        {
        }

        public MvxGuardedGridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, spanCount, orientation, reverseLayout)
        {
        }
    }
}
