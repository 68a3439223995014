// Stand-in for Android.Views / Android.Widget view flags, focus changes, text input types and search view closing of Xamarin.Android (not served here): written from this app's callers.
using System;
using Android.Text;

namespace Android.Views
{
    public partial class View
    {
        public bool Clickable { get; set; }

        public bool Focusable { get; set; } = true;

        /// <summary>Whether this view has the focus.</summary>
        public bool HasFocus => IsFocused;

        /// <summary>Raised by RaiseFocusChange when the view gains or loses the focus.</summary>
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        protected void RaiseFocusChange(bool hasFocus) => FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));

        public partial class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        public InputTypes InputType { get; set; }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class SearchView
    {
        /// <summary>Collapsed to its icon (the field is closed); it starts that way.</summary>
        public bool Iconified { get; private set; } = true;

        /// <summary>Raised when the user closes the search field.</summary>
        public event EventHandler<CloseEventArgs> Close;

        public void SetIconified(bool iconify)
        {
            if (iconify && !Iconified)
            {
                Iconified = true;
                Close?.Invoke(this, new CloseEventArgs());
                return;
            }
            Iconified = iconify;
        }

        public partial class CloseEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }
    }
}

namespace Android.Widget
{
    /// <summary>A vertically scrolling container.</summary>
    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Scrolls to the top (Up); a change is reported to the scroll listeners. The bottom
        /// depends on the content's measured size, which nothing measures here, so other
        /// directions stay put.
        /// </summary>
        public bool FullScroll(Android.Views.FocusSearchDirection direction)
        {
            if (direction != Android.Views.FocusSearchDirection.Up || ScrollY == 0)
                return false;
            ScrollTo(ScrollX, 0);
            return true;
        }
    }
}
