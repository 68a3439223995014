// Stand-in for Android.Views, Android.Views.Animations and Android.Views.InputMethods of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2
    }

    public partial class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>A view as plain state: id, visibility, colour, padding, size, children (in ViewGroup). Nothing is drawn.</summary>
    public partial class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; } = -1;

        public ViewStates Visibility { get; set; }

        public Color BackgroundColor { get; private set; }

        public ViewGroup Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public LayerType LayerType { get; private set; }

        public event EventHandler Click;

        /// <summary>A tap on the view: raises Click.</summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

        /// <summary>No frames here: the animation starts and ends at once, telling its listener.</summary>
        public void StartAnimation(Animation animation) => animation.RunAtOnce();

        /// <summary>This view or the first descendant with the id, or null.</summary>
        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        protected virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public partial interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }
    }

    public partial class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public void AddView(View child)
        {
            child.LayoutParameters = OwnLayoutParams(child.LayoutParameters);
            child.Parent = this;
            _children.Add(child);
            OnChildViewAdded(child);
        }

        /// <summary>
        /// As checkLayoutParams and generateLayoutParams on adding a child: the params themselves when
        /// they are of this group's own kind (the nearest nested LayoutParams class up its type chain)
        /// or the group has no kind, else params of its kind with their size.
        /// </summary>
        internal LayoutParams OwnLayoutParams(LayoutParams source)
        {
            for (var type = GetType(); type != null && type != typeof(ViewGroup); type = type.BaseType)
            {
                var constructor = type.GetNestedType("LayoutParams")?.GetConstructor(new[] { typeof(int), typeof(int) });
                if (constructor != null && typeof(LayoutParams).IsAssignableFrom(constructor.DeclaringType))
                    return source == null || constructor.DeclaringType.IsInstanceOfType(source)
                        ? source
                        : (LayoutParams)constructor.Invoke(new object[] { source.Width, source.Height });
            }
            return source;
        }

        public void RemoveView(View child)
        {
            if (_children.Remove(child))
                child.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children)
                child.Parent = null;
            _children.Clear();
        }

        protected override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in _children)
            {
                var found = child.FindViewById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    /// <summary>
    /// Builds a layout's views from the app's layout file (see LayoutFiles); a layout without a
    /// file becomes one empty group that remembers its layout id (LayoutResourceId).
    /// </summary>
    public partial class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public virtual View Inflate(int resource, ViewGroup root)
        {
            var inflated = LayoutFiles.Inflate(Context, resource, root);
            if (inflated != null)
                return inflated;
            var view = new InflatedLayout(Context, resource);
            root?.AddView(view);
            return view;
        }
    }

    /// <summary>The root view of an inflated layout.</summary>
    public partial class InflatedLayout : ViewGroup
    {
        public InflatedLayout(Context context, int layoutResourceId) : base(context)
        {
            LayoutResourceId = layoutResourceId;
        }

        public int LayoutResourceId { get; }
    }

    /// <summary>A window; DecorView is its root view.</summary>
    public partial class Window : Java.Lang.Object
    {
        public ViewGroup DecorView { get; } = new ViewGroup(Android.App.Application.Context);
    }
}

namespace Android.Views.Animations
{
    /// <summary>An animation resource; run at once when a view starts it.</summary>
    public partial class Animation : Java.Lang.Object
    {
        private IAnimationListener _listener;

        public Animation(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }

        public void SetAnimationListener(IAnimationListener listener) => _listener = listener;

        internal void RunAtOnce()
        {
            _listener?.OnAnimationStart(this);
            _listener?.OnAnimationEnd(this);
        }

        public partial interface IAnimationListener : IJavaObject
        {
            void OnAnimationEnd(Animation animation);

            void OnAnimationRepeat(Animation animation);

            void OnAnimationStart(Animation animation);
        }
    }

    public static partial class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) => new Animation(id);
    }
}

namespace Android.Views.InputMethods
{
    /// <summary>The app imports this namespace (CommonFragment) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}
