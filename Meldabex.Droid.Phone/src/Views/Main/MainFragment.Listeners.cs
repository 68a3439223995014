/*
 * Turns Android scroll callbacks into plain .NET actions and adds horizontal spacing around
 * RecyclerView items. Both listener classes ignore the scroll coordinates and only invoke the
 * stored action, skipping the call when that action is null. The decoration applies one fixed
 * inset to each side of every item.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using AndroidX.RecyclerView.Widget;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Meldabex.Droid.Phone.Views.Main
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets the Android runtime hold this instance as a Java
    /// listener.
    /// </summary>
    internal class OnScrollChangeListener : Java.Lang.Object, View.IOnScrollChangeListener
    {
        private readonly Action scrollChangedHandler;

        public OnScrollChangeListener(Action scrollChangedHandler)
        {
            this.scrollChangedHandler = scrollChangedHandler;
        }

        public void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            this.scrollChangedHandler?.Invoke();
        }

        public void OnScrollChanged()
        {
            this.scrollChangedHandler?.Invoke();
        }
    }

    internal class SpacesItemDecoration : RecyclerView.ItemDecoration
    {
        private int space;

        public SpacesItemDecoration(int space) => this.space = space;

        /// <summary>
        /// Only the left and right insets are set, so two neighbouring items end up two spaces
        /// apart: 10 pixels per side gives 20 between cards. The value is used as raw pixels and is
        /// not converted from dp.
        /// </summary>
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            outRect.Left = this.space;
            outRect.Right = this.space;
        }
    }

    internal class OnTreeScrollChangedListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
    {
        private readonly Action _scrollChangedHandler;
        public OnTreeScrollChangedListener(Action scrollChangedHandler)
        {
            _scrollChangedHandler = scrollChangedHandler;
        }

        public void OnScrollChanged()
        {
            _scrollChangedHandler?.Invoke();
        }
    }
}
