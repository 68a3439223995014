// Stand-in for more members of Android.Views, Android.Widget, AndroidX (Fragment, RecyclerView, ConstraintLayout, Core.Widget) of Xamarin.Android (not served here): written from this app's callers (Views/News, ViewHolders).
using System;
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Views
{
    public partial class MotionEvent
    {
        public float GetX() => X;

        public float GetY() => Y;
    }

    public partial class View
    {
        /// <summary>Where the view is on the screen: its left and top edges added up through its parents.</summary>
        public void GetLocationOnScreen(int[] outLocation)
        {
            int x = 0, y = 0;
            for (View view = this; view != null; view = view.Parent)
            {
                x += view.Left;
                y += view.Top;
            }
            outLocation[0] = x;
            outLocation[1] = y;
        }
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        /// <summary>The lines of the text (its line breaks; nothing is measured here, so no wrapping).</summary>
        public int LineCount => string.IsNullOrEmpty(Text) ? 0 : Text.Split('\n').Length;

        public void SetText(string text, BufferType type) => SetText(text == null ? null : new Java.Lang.String(text), type);
    }

    public partial class ImageView
    {
        public ColorStateList ImageTintList { get; set; }
    }

    public partial class RelativeLayout
    {
        public new partial class LayoutParams : Android.Views.ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}

namespace AndroidX.Core.Widget
{
    public static partial class ImageViewCompat
    {
        public static void SetImageTintList(ImageView view, ColorStateList tintList) => view.ImageTintList = tintList;
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public partial class ConstraintLayout
    {
        public new partial class LayoutParams
        {
            /// <summary>The id of the view this one's start edge is tied to the end of (0: none).</summary>
            public int StartToEnd { get; set; }

            public int EndToEnd { get; set; }

            public int TopToTop { get; set; }

            public int BottomToBottom { get; set; }
        }
    }
}

namespace AndroidX.Fragment.App
{
    public partial class Fragment
    {
        /// <summary>Whether the fragment instance is kept across a configuration change.</summary>
        public bool RetainInstance { get; set; }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        /// <summary>How many off-screen rows are kept ready.</summary>
        public int ItemViewCacheSize { get; private set; } = 2;

        public void SetItemViewCacheSize(int size) => ItemViewCacheSize = size;

        /// <summary>The holder laid out at the position: nothing lays rows out by itself here, so the row last made for this list's adapter and bound to the position, or none.</summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position) => _rows.FindLast(row => row.LayoutPosition == position);
    }
}
