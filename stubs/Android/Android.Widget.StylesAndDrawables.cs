// Stand-in for more of Android (View backgrounds and alpha, ImageView tint, LinearLayout gravity, CardView, ConstraintLayout parameters, themes, drawables by resource, ColorStateList, InputTypes, typeface and style spans) of Xamarin.Android and AndroidX (not served here): written from this app's callers (Adapters, Converters, Combiner). Plain state: nothing is drawn.
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace Android.Views
{
    public partial class View
    {
        /// <summary>The drawable (or colour) resource last set as background, or 0.</summary>
        public int BackgroundResourceId { get; private set; }

        /// <summary>0 (transparent) to 1 (opaque).</summary>
        public float Alpha { get; set; } = 1f;

        public void SetBackgroundResource(int resid) => BackgroundResourceId = resid;
    }
}

namespace Android.Widget
{
    public partial class ImageView
    {
        /// <summary>The colour the image is tinted with (SetColorFilter), or null.</summary>
        public Color? ImageColorFilter { get; private set; }

        public void SetColorFilter(Color color) => ImageColorFilter = color;
    }

    public partial class LinearLayout
    {
        /// <summary>How the children are placed in the layout.</summary>
        public Android.Views.GravityFlags Gravity { get; private set; } = Android.Views.GravityFlags.NoGravity;

        public void SetGravity(Android.Views.GravityFlags gravity) => Gravity = gravity;
    }
}

namespace AndroidX.CardView.Widget
{
    /// <summary>A frame with rounded corners and a shadow (none drawn here).</summary>
    public partial class CardView : Android.Widget.FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public partial class ConstraintLayout
    {
        /// <summary>Where a child sits between its constraints (bias 0: start or top, 1: end or bottom) and its margins.</summary>
        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public float HorizontalBias { get; set; } = 0.5f;

            public float VerticalBias { get; set; } = 0.5f;

            public int MarginStart
            {
                get => LeftMargin;
                set => LeftMargin = value;
            }

            public int MarginEnd
            {
                get => RightMargin;
                set => RightMargin = value;
            }
        }
    }
}

namespace Android.Content.Res
{
    public partial class Resources
    {
        /// <summary>The styled attributes values resolve against (an activity's or the application's).</summary>
        public partial class Theme : Java.Lang.Object
        {
        }
    }

    /// <summary>Colours for the states of a view; ValueOf gives one colour for every state.</summary>
    public partial class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(int defaultColor)
        {
            DefaultColor = defaultColor;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color.ToArgb());
    }
}

namespace Android.Content
{
    public partial class Context
    {
        private Resources.Theme _theme;

        public Resources.Theme Theme => _theme ??= new Resources.Theme();
    }
}

namespace Android.Graphics.Drawables
{
    public partial class Drawable
    {
        /// <summary>The drawable resource this was loaded from, or 0.</summary>
        public int ResourceId { get; internal set; }

        /// <summary>Where the drawable is drawn.</summary>
        public Rect Bounds { get; set; } = new Rect();

        /// <summary>Nothing is drawn here: the canvas is left as it is.</summary>
        public virtual void Draw(Canvas canvas)
        {
        }

        /// <summary>A resource id names a package (0x01: Android's, 0x7f: the app's); anything else is no resource.</summary>
        internal static Drawable FromResource(int id)
        {
            var package = (uint)id >> 24;
            if (package != 0x01 && package != 0x7f)
                throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            return new Drawable { ResourceId = id };
        }
    }
}

namespace AndroidX.Core.Content
{
    public static partial class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => Drawable.FromResource(id);
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static partial class ResourcesCompat
    {
        public static Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => Drawable.FromResource(id);
    }
}

namespace Android.Text
{
    /// <summary>The kind of text a field takes (its keyboard), with flags.</summary>
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        TextVariationEmailAddress = 32,
        TextVariationPhonetic = 192,
        TextFlagCapWords = 8192
    }
}

namespace Android.Text.Style
{
    /// <summary>A style that changes how text is measured (size, typeface).</summary>
    public abstract partial class MetricAffectingSpan : CharacterStyle
    {
        public abstract void UpdateMeasureState(TextPaint textPaint);

        public abstract void UpdateDrawState(TextPaint tp);
    }

    /// <summary>Text in the typeface of a font family (no system fonts here: the paint keeps its typeface).</summary>
    public partial class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family)
        {
            Family = family;
        }

        public string Family { get; }

        public override void UpdateDrawState(TextPaint ds)
        {
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
        }
    }

    /// <summary>Bold, italic or normal text.</summary>
    public partial class StyleSpan : MetricAffectingSpan
    {
        public StyleSpan(TypefaceStyle style)
        {
            Style = style;
        }

        public TypefaceStyle Style { get; }

        public override void UpdateDrawState(TextPaint ds)
        {
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
        }
    }
}
