/*
 * Adapts a C# delegate to Android's scroll-change listener. It derives from Java.Lang.Object so
 * Android can hold it. A null action turns every callback into a no-op.
 */
using Android.Views;
using Java.Lang;
using System;

namespace Meldabex.Droid.Phone.Listeners
{
    public class ViewOnScrollChangedListener : Java.Lang.Object, View.IOnScrollChangeListener
    {
        private readonly Action<View, int, int, int, int> _action;

        public ViewOnScrollChangedListener(Action<View, int, int, int, int> action)
        {
            _action = action;
        }

        public void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            _action?.Invoke(v, scrollX, scrollY, oldScrollX, oldScrollY);
        }
    }
}
