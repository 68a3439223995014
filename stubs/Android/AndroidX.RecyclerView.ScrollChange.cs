// Stand-in for AndroidX.RecyclerView (the list's ScrollChange event; not served here): written from this app's callers.
using System;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        /// <summary>Raised after the list's content scrolled.</summary>
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);
            ScrollChange?.Invoke(this, new ScrollChangeEventArgs(l, t, oldl, oldt));
        }

        public partial class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public int ScrollX { get; }

            public int ScrollY { get; }

            public int OldScrollX { get; }

            public int OldScrollY { get; }
        }
    }
}
