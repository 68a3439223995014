// Stand-in for more of AndroidX.RecyclerView (adapters, view holders, decorations, touch listeners; not served here): written from this app's callers (Adapters). Plain state: nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        private Adapter _adapter;
        private readonly List<ViewHolder> _rows = new List<ViewHolder>();
        private readonly List<ItemDecoration> _itemDecorations = new List<ItemDecoration>();
        private readonly List<IOnItemTouchListener> _onItemTouchListeners = new List<IOnItemTouchListener>();

        public bool NestedScrollingEnabled { get; set; } = true;

        public RecycledViewPool CurrentRecycledViewPool { get; private set; }

        public IReadOnlyList<ItemDecoration> ItemDecorations => _itemDecorations;

        public IReadOnlyList<IOnItemTouchListener> OnItemTouchListeners => _onItemTouchListeners;

        public Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            _adapter = adapter;
            _rows.Clear();
        }

        public void AddItemDecoration(ItemDecoration decor) => _itemDecorations.Add(decor);

        public void AddOnItemTouchListener(IOnItemTouchListener listener) => _onItemTouchListeners.Add(listener);

        public void SetRecycledViewPool(RecycledViewPool pool) => CurrentRecycledViewPool = pool;

        /// <summary>Holds the views of one row; the adapter tells it where it stands.</summary>
        public abstract partial class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView));
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public View ItemView { get; }

            public int LayoutPosition { get; internal set; } = -1;

            public int AdapterPosition => LayoutPosition;

            public int BindingAdapterPosition => LayoutPosition;

            public int ItemViewType { get; internal set; }
        }

        /// <summary>
        /// Makes and fills the row holders. Notifications are counted (NotificationCount) and
        /// remembered (LastNotification); nothing is laid out here.
        /// </summary>
        public abstract partial class Adapter : Java.Lang.Object
        {
            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public int NotificationCount { get; private set; }

            public string LastNotification { get; private set; }

            public virtual int GetItemViewType(int position) => 0;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            /// <summary>Creates the holder for the view type, as the list does before binding it; made for a list, it is one of the list's rows.</summary>
            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType);
                if (holder != null)
                {
                    holder.ItemViewType = viewType;
                    (parent as RecyclerView)?._rows.Add(holder);
                }
                return holder;
            }

            /// <summary>Binds the holder to the position, as the list does when the row shows.</summary>
            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.LayoutPosition = position;
                OnBindViewHolder(holder, position);
            }

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public void NotifyDataSetChanged() => Notified("DataSetChanged");

            public void NotifyItemChanged(int position) => Notified($"ItemChanged {position}");

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Notified($"ItemRangeChanged {positionStart} {itemCount}");

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Notified($"ItemRangeInserted {positionStart} {itemCount}");

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Notified($"ItemRangeRemoved {positionStart} {itemCount}");

            public void NotifyItemMoved(int fromPosition, int toPosition) => Notified($"ItemMoved {fromPosition} {toPosition}");

            private void Notified(string notification)
            {
                NotificationCount++;
                LastNotification = notification;
            }
        }

        /// <summary>Views kept for reuse, with a limit per view type.</summary>
        public partial class RecycledViewPool : Java.Lang.Object
        {
            private readonly Dictionary<int, int> _maxRecycledViews = new Dictionary<int, int>();

            public void SetMaxRecycledViews(int viewType, int max) => _maxRecycledViews[viewType] = max;

            /// <summary>The limit set for the view type (5, Android's default, when none was set).</summary>
            public int GetMaxRecycledViews(int viewType) => _maxRecycledViews.TryGetValue(viewType, out var max) ? max : 5;
        }

        /// <summary>The state of a layout pass.</summary>
        public partial class State : Java.Lang.Object
        {
        }

        public partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }

        /// <summary>Draws around or over the rows; the base draws nothing.</summary>
        public abstract partial class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration()
            {
            }

            protected ItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state)
            {
            }
        }

        public partial interface IOnItemTouchListener : IJavaObject
        {
            bool OnInterceptTouchEvent(RecyclerView recyclerView, MotionEvent @event);

            void OnTouchEvent(RecyclerView recyclerView, MotionEvent @event);

            void OnRequestDisallowInterceptTouchEvent(bool disallow);
        }
    }

    public partial class LinearLayoutManager
    {
        public const int Horizontal = 0;

        public const int Vertical = 1;
    }

    /// <summary>A line between rows, drawn with Drawable, in the given orientation.</summary>
    public partial class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;

        public const int Vertical = 1;

        private Drawable _drawable;

        public DividerItemDecoration(Context context, int orientation)
        {
            Orientation = orientation;
        }

        protected DividerItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int Orientation { get; }

        public virtual Drawable Drawable
        {
            get => _drawable;
            set => _drawable = value ?? throw new ArgumentException("Drawable cannot be null.");
        }
    }
}
