// Stand-in for more of Android.Widget of Xamarin.Android (not served here): written from this app's callers (Base, Controls, Helpers). Plain state: nothing is drawn.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public partial class FrameLayout
    {
        /// <summary>
        /// The attributes and style arguments are ignored by every such constructor in this stub,
        /// where Android applies the XML attributes and styles they name.
        /// </summary>
        public FrameLayout(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>A row or column of children; their layout parameters carry a weight.</summary>
    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }

            /// <summary>
            /// The default here is NoGravity (0); Android's LinearLayout.LayoutParams starts
            /// gravity at -1.
            /// </summary>
            public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
        }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class TextView
    {
        private IOnEditorActionListener _editorActionListener;

        public TextView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public TypefaceStyle TypefaceStyle { get; private set; }

        /// <summary>The size in pixels.</summary>
        public float TextSize { get; set; } = 14 * 2f;

        /// <summary>The compound drawables' resource ids: left, top, right, bottom (0: none).</summary>
        public (int Left, int Top, int Right, int Bottom) CompoundDrawables { get; private set; }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
            TypefaceStyle = style;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
            => TextSize = TypedValue.ApplyDimension(unit, size, Resources?.DisplayMetrics ?? new DisplayMetrics());

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
            => CompoundDrawables = (left, top, right, bottom);

        public void SetOnEditorActionListener(IOnEditorActionListener l) => _editorActionListener = l;

        /// <summary>The keyboard's action key (Done, Search, ...) on this text: its listener handles it.</summary>
        public bool OnEditorAction(ImeAction actionCode)
            => _editorActionListener != null && _editorActionListener.OnEditorAction(this, actionCode, null);

        public partial interface IOnEditorActionListener : IJavaObject
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class Button
    {
        public Button(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>An image: what it shows (resource, drawable, bitmap or URI) and the matrix it is drawn with.</summary>
    public partial class ImageView : View
    {
        private Matrix _imageMatrix = new Matrix();

        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>The drawable resource shown, or 0.</summary>
        public int ImageResourceId { get; private set; }

        public Android.Net.Uri ImageUri { get; private set; }

        public Matrix ImageMatrix
        {
            get => _imageMatrix;
            set => _imageMatrix = value ?? new Matrix();
        }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            ImageResourceId = 0;
            ImageUri = null;
        }

        public virtual void SetImageResource(int resId)
        {
            // A plain Drawable, with an intrinsic size of -1, stands for the resource here, where
            // Android loads the resource's own drawable.
            Drawable = resId == 0 ? null : new Drawable();
            ImageResourceId = resId;
            ImageUri = null;
        }

        public virtual void SetImageURI(Android.Net.Uri uri)
        {
            // The URI is not read in this stub: any non-null URI gives a plain Drawable, where
            // Android loads the image it points to.
            Drawable = uri == null ? null : new Drawable();
            ImageResourceId = 0;
            ImageUri = uri;
        }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            SetImageDrawable(bm == null ? null : new BitmapDrawable(Resources, bm));
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 3,
        Top = 48,
        Right = 5,
        Bottom = 80,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Center = 17,
        Start = 8388611,
        End = 8388613
    }
}
