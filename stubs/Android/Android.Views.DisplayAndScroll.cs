// Stand-in for more of Android.Views, Android.Graphics.Point and Android.Widget.ImageButton of Xamarin.Android (not served here): written from this app's callers (Views: Main, Matches, Tables, Team).
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Graphics
{
    public partial class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }
}

namespace Android.Views
{
    public partial class View
    {
        /// <summary>Whether the view takes touches and clicks.</summary>
        public bool Enabled { get; set; } = true;

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        /// <summary>Scrolls the view's content to the position; a change is reported to OnScrollChanged.</summary>
        public virtual void ScrollTo(int x, int y)
        {
            if (x == ScrollX && y == ScrollY)
                return;
            var oldX = ScrollX;
            var oldY = ScrollY;
            ScrollX = x;
            ScrollY = y;
            OnScrollChanged(x, y, oldX, oldY);
        }
    }

    /// <summary>A screen: its size in pixels is the display metrics' size.</summary>
    public partial class Display : Java.Lang.Object
    {
        private readonly DisplayMetrics _metrics;

        public Display(DisplayMetrics metrics)
        {
            _metrics = metrics;
        }

        public void GetSize(Point outSize)
        {
            outSize.X = _metrics.WidthPixels;
            outSize.Y = _metrics.HeightPixels;
        }
    }

    public partial interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>Measures a touch's speed; no touches come here, so it only exists to be obtained and recycled.</summary>
    public sealed partial class VelocityTracker : Java.Lang.Object
    {
        private VelocityTracker()
        {
        }

        public static VelocityTracker Obtain() => new VelocityTracker();

        public void Recycle()
        {
        }
    }
}

namespace Android.Content.Res
{
    public partial class Resources
    {
        /// <summary>The system's resources (the screen's display metrics among them).</summary>
        public static Resources System { get; } = new Resources();
    }
}

namespace Android.App
{
    public partial class Activity
    {
        private Android.Views.IWindowManager _windowManager;

        /// <summary>The window manager of the activity's screen (whose display has the app's display metrics).</summary>
        public Android.Views.IWindowManager WindowManager => _windowManager ??= new ActivityWindowManager(Resources?.DisplayMetrics ?? new DisplayMetrics());

        private sealed class ActivityWindowManager : Java.Lang.Object, Android.Views.IWindowManager
        {
            public ActivityWindowManager(DisplayMetrics metrics)
            {
                DefaultDisplay = new Android.Views.Display(metrics);
            }

            public Android.Views.Display DefaultDisplay { get; }
        }
    }
}

namespace Android.Widget
{
    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public partial class LinearLayout
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
    }
}

namespace Android.App
{
    public partial class Activity
    {
        /// <summary>Runs the action on the main thread's context (at once here).</summary>
        public void RunOnUiThread(Action action) => Application.SynchronizationContext.Post(_ => action(), null);
    }
}

namespace Android.Views
{
    public partial class ViewGroup
    {
        public partial class MarginLayoutParams
        {
            /// <summary>The margin at the end side (the right in a left-to-right layout).</summary>
            public int MarginEnd
            {
                get => RightMargin;
                set => RightMargin = value;
            }

            /// <summary>The margin at the start side (the left in a left-to-right layout).</summary>
            public int MarginStart
            {
                get => LeftMargin;
                set => LeftMargin = value;
            }
        }
    }
}

namespace Android.Widget
{
    public partial class FrameLayout
    {
        public new partial class LayoutParams : Android.Views.ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}
