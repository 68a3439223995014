/*
 * A SnapHelper that takes the first visible item of a LinearLayoutManager as the snap target. It
 * adds its own scroll listener when attached. Each time scrolling goes idle, the listener calls
 * back into the helper. The helper compares the first visible position with the last one it
 * reported and calls the callback only when the position has changed. Any other layout manager
 * gets no snap view and no callback.
 */
using System;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Base
{
    /// <summary>
    /// Snaps a list to the start: the item at the start of the list is the snapped one. Each time
    /// a scroll comes to rest on a new item, the callback gets its position and view.
    /// </summary>
    public class StartSnapHelper : SnapHelper
    {
        /// <summary>
        /// May be null; it is invoked with ?. so that no callback is simply skipped.
        /// </summary>
        private readonly Action<int, View> _onSnapped;
        /// <summary>
        /// Starts at -1 so the first idle state on any real position is reported. It is not reset
        /// when the helper is attached to another list.
        /// </summary>
        private int _snappedPosition = -1;

        public StartSnapHelper(Context context, Action<int, View> onSnapped)
        {
            _onSnapped = onSnapped;
        }

        public override void AttachToRecyclerView(RecyclerView recyclerView)
        {
            base.AttachToRecyclerView(recyclerView);
            // The listener is added on every attach, and attaching to a null list adds none.
            recyclerView?.AddOnScrollListener(new SnapScrollListener(this));
        }

        public override View FindSnapView(RecyclerView.LayoutManager layoutManager)
        {
            // On an empty list the first visible position is -1, no view is found, and so there is
            // nothing to snap.
            return layoutManager is LinearLayoutManager linearLayoutManager
                ? linearLayoutManager.FindViewByPosition(linearLayoutManager.FindFirstVisibleItemPosition())
                : null;
        }

        private void OnScrollEnded(RecyclerView recyclerView)
        {
            if (recyclerView.GetLayoutManager() is not LinearLayoutManager layoutManager)
                return;

            var position = layoutManager.FindFirstVisibleItemPosition();
            // A negative position means an empty list. An idle state on the item already reported,
            // such as a drag that settles back, fires nothing.
            if (position < 0 || position == _snappedPosition)
                return;

            _snappedPosition = position;
            _onSnapped?.Invoke(position, layoutManager.FindViewByPosition(position));
        }

        private class SnapScrollListener : RecyclerView.OnScrollListener
        {
            private readonly StartSnapHelper _snapHelper;

            public SnapScrollListener(StartSnapHelper snapHelper)
            {
                _snapHelper = snapHelper;
            }

            public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
                base.OnScrollStateChanged(recyclerView, newState);
                // Drag and settle states are ignored, so the check runs only once the snap scroll
                // has come to rest.
                if (newState == RecyclerView.ScrollStateIdle)
                    _snapHelper.OnScrollEnded(recyclerView);
            }
        }
    }
}
