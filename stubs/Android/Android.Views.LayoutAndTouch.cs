// Stand-in for more of Android.Views, Android.Views.InputMethods and Android.Util (IAttributeSet) of Xamarin.Android (not served here): written from this app's callers (Base, Controls, Listeners, Extensions).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Util
{
    /// <summary>The attributes a layout file gives a view; inflated views get none (null).</summary>
    public partial interface IAttributeSet : IJavaObject
    {
    }
}

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        AtMost = -2147483648,
        Exactly = 1073741824
    }

    /// <summary>A touch: its action and where it happened (raw: on the screen).</summary>
    public partial class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            X = x;
            Y = y;
            RawX = x;
            RawY = y;
        }

        public MotionEventActions Action { get; set; }

        public MotionEventActions ActionMasked => Action;

        public float X { get; set; }

        public float Y { get; set; }

        public float RawX { get; set; }

        public float RawY { get; set; }
    }

    public partial class KeyEvent : Java.Lang.Object
    {
    }

    public partial interface IMenuItem : IJavaObject
    {
    }

    /// <summary>Listeners of a view tree's global events; each event reaches the listeners added for it.</summary>
    public partial class ViewTreeObserver : Java.Lang.Object
    {
        private readonly List<IOnScrollChangedListener> _scrollChangedListeners = new List<IOnScrollChangedListener>();
        private readonly List<IOnPreDrawListener> _preDrawListeners = new List<IOnPreDrawListener>();

        public bool IsAlive => true;

        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => _scrollChangedListeners.Add(listener);

        public void RemoveOnScrollChangedListener(IOnScrollChangedListener victim) => _scrollChangedListeners.Remove(victim);

        public void AddOnPreDrawListener(IOnPreDrawListener listener) => _preDrawListeners.Add(listener);

        public void RemoveOnPreDrawListener(IOnPreDrawListener victim) => _preDrawListeners.Remove(victim);

        /// <summary>Tells the scroll listeners that something in the tree scrolled.</summary>
        public void DispatchOnScrollChanged()
        {
            foreach (var listener in _scrollChangedListeners.ToArray())
                listener.OnScrollChanged();
        }

        /// <summary>Asks the pre-draw listeners before a draw; false from any of them cancels it.</summary>
        public bool DispatchOnPreDraw()
        {
            var proceed = true;
            foreach (var listener in _preDrawListeners.ToArray())
                proceed &= listener.OnPreDraw();
            return proceed;
        }

        public partial interface IOnScrollChangedListener : IJavaObject
        {
            void OnScrollChanged();
        }

        public partial interface IOnPreDrawListener : IJavaObject
        {
            bool OnPreDraw();
        }
    }

    /// <summary>The outline a view is clipped to and casts its shadow from.</summary>
    public abstract partial class ViewOutlineProvider : Java.Lang.Object
    {
        public abstract void GetOutline(View view, Outline outline);
    }

    public partial class View
    {
        private IOnTouchListener _touchListener;
        private IOnScrollChangeListener _scrollChangeListener;
        private ViewTreeObserver _viewTreeObserver;

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        /// <summary>A view wrapped from an existing Java object: it lives in the application's context.</summary>
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Context = Android.App.Application.Context;
        }

        public Resources Resources => Context?.Resources;

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public bool IsFocused { get; private set; }

        public Drawable Background { get; set; }

        public ViewOutlineProvider OutlineProvider { get; set; }

        public bool ClipToOutline { get; set; }

        public OverScrollMode OverScrollMode { get; set; } = OverScrollMode.IfContentScrolls;

        public ViewTreeObserver ViewTreeObserver => _viewTreeObserver ??= new ViewTreeObserver();

        /// <summary>Inflates the layout into root (when given) and returns the root, as View.inflate does.</summary>
        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            var view = new LayoutInflater(context).Inflate(resource, root);
            return root ?? view;
        }

        public void SetBackgroundDrawable(Drawable background) => Background = background;

        /// <summary>Nothing is drawn here: a redraw request only counts (InvalidateCount).</summary>
        public virtual void Invalidate()
        {
            InvalidateCount++;
        }

        public int InvalidateCount { get; private set; }

        public bool IsLayoutRequested { get; private set; }

        public void RequestLayout() => IsLayoutRequested = true;

        public Java.Lang.Object Tag { get; set; }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        /// <summary>Measures the view: the spec sizes are taken as they are given.</summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        /// <summary>Places the view in its parent; a new size is reported to OnSizeChanged, then OnLayout runs.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var oldWidth = Width;
            var oldHeight = Height;
            var changed = SetFrame(l, t, r, b);
            if (changed && (oldWidth != Width || oldHeight != Height))
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            OnLayout(changed, l, t, r, b);
        }

        /// <summary>Sets the view's edges; true when they changed.</summary>
        protected virtual bool SetFrame(int l, int t, int r, int b)
        {
            if (Left == l && Top == t && Right == r && Bottom == b)
                return false;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            return true;
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public bool RequestFocus()
        {
            IsFocused = true;
            return true;
        }

        public void ClearFocus() => IsFocused = false;

        public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;

        public void SetOnScrollChangeListener(IOnScrollChangeListener l) => _scrollChangeListener = l;

        /// <summary>A touch on the view: its touch listener sees it first and may consume it; otherwise OnTouchEvent handles it.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            if (_touchListener != null && _touchListener.OnTouch(this, e))
                return true;
            return OnTouchEvent(e);
        }

        /// <summary>A completed tap (Up) clicks the view.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up)
                return PerformClick();
            return false;
        }

        /// <summary>The view scrolled: its scroll-change listener and its tree's scroll listeners hear of it.</summary>
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            _scrollChangeListener?.OnScrollChange(this, l, t, oldl, oldt);
            _viewTreeObserver?.DispatchOnScrollChanged();
        }

        /// <summary>No message queue here: the action runs at once on the main thread's context.</summary>
        public bool Post(Action action)
        {
            Android.App.Application.SynchronizationContext.Post(_ => action(), null);
            return true;
        }

        /// <summary>Runs the action after the delay (milliseconds) on the main thread's context.</summary>
        public bool PostDelayed(Action action, long delayMillis)
        {
            var context = Android.App.Application.SynchronizationContext;
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis)))
                .ContinueWith(_ => context.Post(__ => action(), null));
            return true;
        }

        public partial interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public partial interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }

        /// <summary>A size and its mode packed into one int, as Android does (mode in the top two bits).</summary>
        public static partial class MeasureSpec
        {
            private const int ModeMask = unchecked((int)0xC0000000);

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
        }
    }

    public partial class ViewGroup
    {
        public ViewGroup(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>True when a child asked this group not to take its touches (RequestDisallowInterceptTouchEvent).</summary>
        public bool DisallowIntercept { get; private set; }

        /// <summary>Adds the child at the index (-1: at the end).</summary>
        public virtual void AddView(View child, int index)
        {
            if (index < 0 || index >= _children.Count)
            {
                AddView(child);
                return;
            }
            child.LayoutParameters = OwnLayoutParams(child.LayoutParameters);
            child.Parent = this;
            _children.Insert(index, child);
            OnChildViewAdded(child);
        }

        public void RemoveViewAt(int index)
        {
            var child = _children[index];
            _children.RemoveAt(index);
            child.Parent = null;
        }

        /// <summary>Passed up to the parents, as Android does.</summary>
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            DisallowIntercept = disallowIntercept;
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    /// <summary>The surface a view draws on; its pixel format is kept.</summary>
    public partial interface ISurfaceHolder : IJavaObject
    {
        void SetFormat(Format format);
    }

    public partial class SurfaceView : View
    {
        public SurfaceView(Context context) : base(context)
        {
            Holder = new SurfaceHolder();
        }

        public ISurfaceHolder Holder { get; }

        private sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            public Format Format { get; private set; }

            public void SetFormat(Format format) => Format = format;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        ImeNull = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7
    }
}
