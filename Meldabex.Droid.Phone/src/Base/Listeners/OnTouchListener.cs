/*
 * Hands view touch events to a function that decides whether they are consumed; with no function,
 * false leaves the event unconsumed.
 */
using Android.Views;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnTouchListener : Java.Lang.Object, View.IOnTouchListener
{
    private Func<View, MotionEvent, bool> _onTouch;

    public OnTouchListener(Func<View, MotionEvent, bool> onTouch)
    {
        _onTouch = onTouch;
    }

    public bool OnTouch(View v, MotionEvent e)
    {
        return _onTouch?.Invoke(v ,e) ?? false;
    }
}
