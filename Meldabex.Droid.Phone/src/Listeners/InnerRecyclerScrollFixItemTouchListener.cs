/*
 * Stops a parent from taking over a drag that belongs to a nested RecyclerView. On each move event
 * it asks the RecyclerView's parent chain not to intercept. Returning false leaves the event to
 * the RecyclerView's own handling.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Listeners
{
    /// <summary>
    /// Слушает скролли вложенных ресайклов, чтобы не скроллить один при скролле второго
    /// </summary>
    public class InnerRecyclerScrollFixItemTouchListener : Java.Lang.Object, RecyclerView.IOnItemTouchListener
    {
        public bool OnInterceptTouchEvent(RecyclerView recyclerView, MotionEvent @event)
        {
            if (@event.Action == MotionEventActions.Move)
            {
                recyclerView.Parent?.RequestDisallowInterceptTouchEvent(true);
            }
            return false;
        }

        public void OnRequestDisallowInterceptTouchEvent(bool disallow)
        {
        }

        public void OnTouchEvent(RecyclerView recyclerView, MotionEvent @event)
        {
        }
    }
}
