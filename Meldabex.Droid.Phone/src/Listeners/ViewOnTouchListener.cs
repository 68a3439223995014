/*
 * Adapts a delegate to Android's touch listener and returns the delegate's result. With no
 * delegate it returns true, which marks every touch as consumed.
 */
using System;
using Android.Views;
using Java.Lang;

namespace Meldabex.Droid.Phone.Listeners
{
    public class ViewOnTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        private Func<View, MotionEvent, bool> func;

        public ViewOnTouchListener(Func<View, MotionEvent, bool> func)
        {
            this.func = func;
        }

        public bool OnTouch(View v, MotionEvent e) => func?.Invoke(v, e) ?? true;
    }
}
