// Stand-in for more of AndroidX.RecyclerView (scroll listeners, layout managers, snap helpers, smooth scrollers; not served here): written from this app's callers (Base, Listeners). Plain state: nothing is laid out or drawn, so every item counts as laid out.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;

        private readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        private readonly List<IOnChildAttachStateChangeListener> _childAttachStateChangeListeners = new List<IOnChildAttachStateChangeListener>();

        public RecyclerView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context)
        {
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool HasFixedSize { get; set; }

        public int ScrollState { get; private set; } = ScrollStateIdle;

        /// <summary>How far the content has scrolled (pixels).</summary>
        public int ScrollOffsetX { get; private set; }

        public int ScrollOffsetY { get; private set; }

        public LayoutManager GetLayoutManager() => CurrentLayoutManager;

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public void RemoveOnScrollListener(OnScrollListener listener) => _scrollListeners.Remove(listener);

        public void ClearOnScrollListeners() => _scrollListeners.Clear();

        public void AddOnChildAttachStateChangeListener(IOnChildAttachStateChangeListener listener) => _childAttachStateChangeListeners.Add(listener);

        public void RemoveOnChildAttachStateChangeListener(IOnChildAttachStateChangeListener listener) => _childAttachStateChangeListeners.Remove(listener);

        /// <summary>No animation here: the content moves at once; the scroll listeners see it settle, move and come to rest.</summary>
        public void SmoothScrollBy(int dx, int dy)
        {
            SetScrollState(ScrollStateSettling);
            ScrollBy(dx, dy);
            SetScrollState(ScrollStateIdle);
        }

        public void ScrollBy(int x, int y)
        {
            ScrollOffsetX += x;
            ScrollOffsetY += y;
            foreach (var listener in _scrollListeners.ToArray())
                listener.OnScrolled(this, x, y);
            OnScrollChanged(ScrollOffsetX, ScrollOffsetY, ScrollOffsetX - x, ScrollOffsetY - y);
        }

        public void ScrollToPosition(int position) => ScrollTo(() => CurrentLayoutManager.ScrollToPosition(position));

        public void SmoothScrollToPosition(int position) => ScrollTo(() => CurrentLayoutManager.SmoothScrollToPosition(this, new State(), position));

        /// <summary>The list is scrolled to an item (none without a layout manager): its scroll-change listeners hear that it scrolled.</summary>
        private void ScrollTo(Action scroll)
        {
            if (CurrentLayoutManager == null)
                return;
            scroll();
            OnScrollChanged(ScrollOffsetX, ScrollOffsetY, ScrollOffsetX, ScrollOffsetY);
        }

        /// <summary>A smooth scroll: the list settles and comes to rest (nothing moves here).</summary>
        internal void Settle()
        {
            SetScrollState(ScrollStateSettling);
            SetScrollState(ScrollStateIdle);
        }

        private void SetScrollState(int state)
        {
            if (ScrollState == state)
                return;
            ScrollState = state;
            foreach (var listener in _scrollListeners.ToArray())
                listener.OnScrollStateChanged(this, state);
        }

        /// <summary>Told when the list scrolls and when its scroll state changes.</summary>
        public abstract partial class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener()
            {
            }

            protected OnScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public partial interface IOnChildAttachStateChangeListener : IJavaObject
        {
            void OnChildViewAttachedToWindow(View view);

            void OnChildViewDetachedFromWindow(View view);
        }

        /// <summary>
        /// Places the items of its list. Here nothing is placed: its size is the list's, every item
        /// of the adapter counts as laid out, and scrolling to a position records the position.
        /// </summary>
        public abstract partial class LayoutManager
        {
            protected LayoutManager()
            {
            }

            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>The list this manager lays out (set by SetLayoutManager).</summary>
            public RecyclerView RecyclerView { get; internal set; }

            public int Width => RecyclerView?.Width ?? 0;

            public int Height => RecyclerView?.Height ?? 0;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;

            /// <summary>The position last scrolled to, or -1.</summary>
            public int ScrolledToPosition { get; private set; } = -1;

            public SmoothScroller CurrentSmoothScroller { get; private set; }

            public virtual bool CheckLayoutParams(LayoutParams lp) => lp != null;

            public virtual bool CanScrollHorizontally() => false;

            public virtual bool CanScrollVertically() => false;

            public virtual void ScrollToPosition(int position) => ScrolledToPosition = position;

            /// <summary>Smooth-scrolls the list to the position: it settles there and comes to rest.</summary>
            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position)
            {
                ScrolledToPosition = position;
                recyclerView?.Settle();
            }

            /// <summary>Runs the scroller at once: the list settles at its target position and comes to rest.</summary>
            public void StartSmoothScroll(SmoothScroller smoothScroller)
            {
                CurrentSmoothScroller = smoothScroller;
                if (smoothScroller != null && smoothScroller.TargetPosition >= 0)
                    ScrolledToPosition = smoothScroller.TargetPosition;
                RecyclerView?.Settle();
            }

            /// <summary>The adapter position of a row's view, or -1 when the view is no row of this list.</summary>
            public int GetPosition(View view) => (view?.LayoutParameters as LayoutParams)?.ViewLayoutPosition ?? -1;

            /// <summary>No row views exist here, so none is found.</summary>
            public virtual View FindViewByPosition(int position) => null;
        }

        public partial class LayoutParams
        {
            /// <summary>The position of the row whose view has these parameters (-1: none).</summary>
            public int ViewLayoutPosition { get; set; } = -1;
        }

        /// <summary>Scrolls a list to TargetPosition.</summary>
        public abstract partial class SmoothScroller : Java.Lang.Object
        {
            public int TargetPosition { get; set; } = -1;
        }
    }

    public partial class LinearLayoutManager
    {
        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, Vertical, false)
        {
        }

        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public override bool CanScrollVertically() => Orientation == Vertical;

        /// <summary>Every item from the one scrolled to (within the items; 0 if none) counts as laid out: it is the first (-1 with no items).</summary>
        public int FindFirstVisibleItemPosition() => ItemCount > 0 ? Math.Clamp(ScrolledToPosition, 0, ItemCount - 1) : -1;

        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

        /// <summary>Every item counts as laid out: the last is ItemCount - 1.</summary>
        public int FindLastVisibleItemPosition() => ItemCount - 1;

        public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();

        /// <summary>Pixels laid out beyond the visible area in advance; 0 by default.</summary>
        protected virtual int GetExtraLayoutSpace(RecyclerView.State state) => 0;
    }

    /// <summary>A smooth scroller that eases the target view into the box it should fit.</summary>
    public partial class LinearSmoothScroller : RecyclerView.SmoothScroller
    {
        public const int SnapToStart = -1;
        public const int SnapToEnd = 1;
        public const int SnapToAny = 0;

        public LinearSmoothScroller(Context context)
        {
            Context = context;
        }

        protected Context Context { get; }

        /// <summary>How far to move a view (viewStart..viewEnd) so it fits the box (boxStart..boxEnd) by the snap preference.</summary>
        public virtual int CalculateDtToFit(int viewStart, int viewEnd, int boxStart, int boxEnd, int snapPreference)
        {
            switch (snapPreference)
            {
                case SnapToStart:
                    return boxStart - viewStart;
                case SnapToEnd:
                    return boxEnd - viewEnd;
                default:
                    var dtStart = boxStart - viewStart;
                    if (dtStart > 0)
                        return dtStart;
                    var dtEnd = boxEnd - viewEnd;
                    return dtEnd < 0 ? dtEnd : 0;
            }
        }

        /// <summary>Milliseconds to scroll one pixel: 25 ms per inch by default.</summary>
        protected virtual float CalculateSpeedPerPixel(DisplayMetrics displayMetrics) => 25f / displayMetrics.DensityDpi;
    }

    /// <summary>Snaps a list's scrolling to an item.</summary>
    public abstract partial class SnapHelper : Java.Lang.Object
    {
        protected SnapHelper()
        {
        }

        protected SnapHelper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The list this helper snaps, or null.</summary>
        public RecyclerView AttachedRecyclerView { get; private set; }

        public virtual void AttachToRecyclerView(RecyclerView recyclerView) => AttachedRecyclerView = recyclerView;

        /// <summary>A fling on the list; false leaves it to the list.</summary>
        public virtual bool OnFling(int velocityX, int velocityY) => false;

        /// <summary>The view to snap to; no row views exist here, so none.</summary>
        public virtual View FindSnapView(RecyclerView.LayoutManager layoutManager) => null;
    }

    /// <summary>Snaps to one item per swipe, as a pager does.</summary>
    public partial class PagerSnapHelper : SnapHelper
    {
        public PagerSnapHelper()
        {
        }

        protected PagerSnapHelper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Android.Util
{
    public partial class DisplayMetrics
    {
        public int DensityDpi { get; set; } = 320;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;
    }
}
