// Stand-in for more of Android.Graphics and Android.Graphics.Drawables of Xamarin.Android (not served here): written from this app's callers (Base, Controls, Extensions, Helpers). Plain state: nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Graphics
{
    public enum Format
    {
        Unknown = 0,
        Translucent = -3,
        Transparent = -2,
        Opaque = -1,
        Rgba8888 = 1,
        Rgbx8888 = 2,
        Rgb888 = 3,
        Rgb565 = 4
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4
    }

    public partial struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = ((a & 0xFF) << 24) | ((r & 0xFF) << 16) | ((g & 0xFF) << 8) | (b & 0xFF);
        }

        public static explicit operator int(Color color) => color.ToArgb();
    }

    public partial class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public int CenterX() => (Left + Right) / 2;

        public int CenterY() => (Top + Bottom) / 2;
    }

    public partial class RectF : Java.Lang.Object
    {
        public RectF()
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }

        public float Width() => Right - Left;

        public float Height() => Bottom - Top;

        public float CenterX() => (Left + Right) / 2;

        public float CenterY() => (Top + Bottom) / 2;

        public bool Contains(float x, float y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
    }

    /// <summary>A 3x3 transform, kept as its scale and translation (no rotation or skew is asked for here).</summary>
    public partial class Matrix : Java.Lang.Object
    {
        public float ScaleX { get; private set; } = 1;

        public float ScaleY { get; private set; } = 1;

        public float TranslateX { get; private set; }

        public float TranslateY { get; private set; }

        public void Reset()
        {
            ScaleX = ScaleY = 1;
            TranslateX = TranslateY = 0;
        }

        public void SetScale(float sx, float sy)
        {
            Reset();
            ScaleX = sx;
            ScaleY = sy;
        }

        public void SetTranslate(float dx, float dy)
        {
            Reset();
            TranslateX = dx;
            TranslateY = dy;
        }

        /// <summary>This matrix followed by a scale about (px, py).</summary>
        public bool PostScale(float sx, float sy, float px, float py)
        {
            ScaleX *= sx;
            ScaleY *= sy;
            TranslateX = (TranslateX - px) * sx + px;
            TranslateY = (TranslateY - py) * sy + py;
            return true;
        }

        public bool PostTranslate(float dx, float dy)
        {
            TranslateX += dx;
            TranslateY += dy;
            return true;
        }
    }

    public partial class Paint
    {
        public Paint()
        {
        }

        public Paint(PaintFlags flags)
        {
            Flags = flags;
        }

        public PaintFlags Flags { get; set; }

        public bool AntiAlias
        {
            get => (Flags & PaintFlags.AntiAlias) != 0;
            set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias;
        }

        public Color Color { get; set; } = Color.Black;

        public int Alpha
        {
            get => Color.A;
            set => Color = new Color(Color.R, Color.G, Color.B, value);
        }

        public float StrokeWidth { get; set; }

        public Cap StrokeCap { get; set; } = Cap.Butt;

        public float TextSize { get; set; } = 12;

        public Typeface Typeface { get; private set; }

        public Style CurrentStyle { get; private set; } = Style.Fill;

        public Shader Shader { get; private set; }

        public void SetStyle(Style style) => CurrentStyle = style;

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

        public Shader SetShader(Shader shader) => Shader = shader;

        /// <summary>No font metrics here: each character is taken as 0.6 of the text size wide, the text as the text size high.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Left = 0;
            bounds.Top = -(int)Math.Round(TextSize);
            bounds.Right = (int)Math.Round((end - start) * TextSize * 0.6f);
            bounds.Bottom = 0;
        }

        /// <summary>
        /// Null text measures 0 here, while Android's Paint throws an IllegalArgumentException for
        /// null text.
        /// </summary>
        public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.6f;

        public sealed partial class Style
        {
            private readonly string _name;

            private Style(string name)
            {
                _name = name;
            }

            public static Style Fill { get; } = new Style("FILL");

            public static Style Stroke { get; } = new Style("STROKE");

            public static Style FillAndStroke { get; } = new Style("FILL_AND_STROKE");

            public override string ToString() => _name;
        }

        public sealed partial class Cap
        {
            private readonly string _name;

            private Cap(string name)
            {
                _name = name;
            }

            public static Cap Butt { get; } = new Cap("BUTT");

            public static Cap Round { get; } = new Cap("ROUND");

            public static Cap Square { get; } = new Cap("SQUARE");

            public override string ToString() => _name;
        }
    }

    public partial class Shader : Java.Lang.Object
    {
        public sealed partial class TileMode
        {
            private readonly string _name;

            private TileMode(string name)
            {
                _name = name;
            }

            public static TileMode Clamp { get; } = new TileMode("CLAMP");

            public static TileMode Repeat { get; } = new TileMode("REPEAT");

            public static TileMode Mirror { get; } = new TileMode("MIRROR");

            public override string ToString() => _name;
        }
    }

    public partial class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile)
        {
            Start = (x0, y0);
            End = (x1, y1);
            Colors = colors;
            Positions = positions;
            Tile = tile;
        }

        public (float X, float Y) Start { get; }

        public (float X, float Y) End { get; }

        public int[] Colors { get; }

        public float[] Positions { get; }

        public TileMode Tile { get; }
    }

    public static partial class PorterDuff
    {
        public sealed partial class Mode
        {
            private readonly string _name;

            private Mode(string name)
            {
                _name = name;
            }

            public static Mode SrcAtop { get; } = new Mode("SRC_ATOP");

            public static Mode SrcIn { get; } = new Mode("SRC_IN");

            public static Mode Multiply { get; } = new Mode("MULTIPLY");

            public override string ToString() => _name;
        }
    }

    /// <summary>
    /// A surface to draw on, of a size. Nothing is rasterised: each draw call is recorded
    /// (Operations) with its arguments, so a view's drawing can be inspected.
    /// </summary>
    public partial class Canvas : Java.Lang.Object
    {
        private readonly List<string> _operations = new List<string>();

        public Canvas(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Only the bitmap's size is taken, and a null bitmap gives a 0 by 0 canvas; the draw calls
        /// are only recorded and never change the bitmap, while Android's Canvas draws into it.
        /// </summary>
        public Canvas(Bitmap bitmap) : this(bitmap?.Width ?? 0, bitmap?.Height ?? 0)
        {
        }

        public int Width { get; }

        public int Height { get; }

        public IReadOnlyList<string> Operations => _operations;

        private void Record(string operation, Paint paint, params object[] args)
            => _operations.Add($"{operation}({string.Join(", ", args)}){(paint != null ? " " + paint.Color : string.Empty)}");

        public void DrawCircle(float cx, float cy, float radius, Paint paint) => Record("circle", paint, cx, cy, radius);

        public void DrawArc(float left, float top, float right, float bottom, float startAngle, float sweepAngle, bool useCenter, Paint paint)
            => Record("arc", paint, left, top, right, bottom, startAngle, sweepAngle, useCenter);

        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint)
            => DrawArc(oval.Left, oval.Top, oval.Right, oval.Bottom, startAngle, sweepAngle, useCenter, paint);

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) => Record("line", paint, startX, startY, stopX, stopY);

        public void DrawOval(RectF oval, Paint paint) => Record("oval", paint, oval.Left, oval.Top, oval.Right, oval.Bottom);

        public void DrawRect(float left, float top, float right, float bottom, Paint paint) => Record("rect", paint, left, top, right, bottom);

        public void DrawRect(RectF rect, Paint paint) => DrawRect(rect.Left, rect.Top, rect.Right, rect.Bottom, paint);

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) => Record("roundRect", paint, rect.Left, rect.Top, rect.Right, rect.Bottom, rx, ry);

        public void DrawText(string text, float x, float y, Paint paint) => Record("text", paint, text, x, y);

        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) => Record("bitmap", paint, dst.Left, dst.Top, dst.Right, dst.Bottom);

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) => Record("bitmap", paint, dst.Left, dst.Top, dst.Right, dst.Bottom);

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => Record("bitmap", paint, left, top);
    }

    public partial class Bitmap
    {
        /// <summary>A bitmap of a size, with no encoded data.</summary>
        public Bitmap(int width, int height) : this(null)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsRecycled { get; private set; }

        public void Recycle() => IsRecycled = true;

        /// <summary>No pixels here: the bitmap's bytes are written as they are (the format and quality are not applied).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (Data == null)
                return false;
            stream.Write(Data, 0, Data.Length);
            return true;
        }

        public sealed partial class CompressFormat
        {
            private readonly string _name;

            private CompressFormat(string name)
            {
                _name = name;
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG");

            public static CompressFormat Png { get; } = new CompressFormat("PNG");

            public static CompressFormat Webp { get; } = new CompressFormat("WEBP");

            public override string ToString() => _name;
        }
    }

    public static partial class BitmapFactory
    {
        /// <summary>The bytes from offset (length of them) as a bitmap; null when there are none.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Any non-empty run of bytes becomes a bitmap here, with no check that it is an image;
            // Android's decoder returns null when the bytes cannot be decoded.
            if (data == null || length <= 0)
                return null;
            var copy = new byte[length];
            Array.Copy(data, offset, copy, 0, length);
            return new Bitmap(copy);
        }
    }

    /// <summary>The shape a view is clipped to: a rectangle with rounded corners.</summary>
    public partial class Outline : Java.Lang.Object
    {
        public Rect Bounds { get; private set; }

        public float Radius { get; private set; }

        public void SetRoundRect(int left, int top, int right, int bottom, float radius)
        {
            Bounds = new Rect(left, top, right, bottom);
            Radius = radius;
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>Something that can be drawn: its natural size and the colour filter set on it.</summary>
    public partial class Drawable : Java.Lang.Object
    {
        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public Color? ColorFilter { get; private set; }

        public PorterDuff.Mode ColorFilterMode { get; private set; }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = color;
            ColorFilterMode = mode;
        }

        public void ClearColorFilter()
        {
            ColorFilter = null;
            ColorFilterMode = null;
        }
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            // The resources are ignored in this stub, so the intrinsic size is the bitmap's own
            // width and height; Android scales it from the bitmap's density to that of the
            // resources.
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }

    public enum GradientType
    {
        LinearGradient = 0,
        RadialGradient = 1,
        SweepGradient = 2
    }

    /// <summary>A shape filled with a colour or a gradient, with a stroke and corner radii.</summary>
    public partial class GradientDrawable : Drawable
    {
        public int[] Colors { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public float[] CornerRadii { get; private set; }

        public GradientType GradientType { get; private set; }

        public Orientation GradientOrientation { get; private set; } = Orientation.TopBottom;

        public void SetColor(int argb) => Colors = new[] { argb };

        public void SetColors(int[] colors) => Colors = colors;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadii(float[] radii) => CornerRadii = radii;

        public void SetGradientType(GradientType gradient) => GradientType = gradient;

        public void SetOrientation(Orientation orientation) => GradientOrientation = orientation;

        public sealed partial class Orientation
        {
            private readonly string _name;

            private Orientation(string name)
            {
                _name = name;
            }

            public static Orientation TopBottom { get; } = new Orientation("TOP_BOTTOM");

            public static Orientation TrBl { get; } = new Orientation("TR_BL");

            public static Orientation RightLeft { get; } = new Orientation("RIGHT_LEFT");

            public static Orientation BrTl { get; } = new Orientation("BR_TL");

            public static Orientation BottomTop { get; } = new Orientation("BOTTOM_TOP");

            public static Orientation BlTr { get; } = new Orientation("BL_TR");

            public static Orientation LeftRight { get; } = new Orientation("LEFT_RIGHT");

            public static Orientation TlBr { get; } = new Orientation("TL_BR");

            public override string ToString() => _name;
        }
    }
}
