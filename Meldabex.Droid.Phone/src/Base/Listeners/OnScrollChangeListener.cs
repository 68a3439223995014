/*
 * Turns view scroll changes into a bare notification. Both the View listener method and a
 * parameterless OnScrollChanged call the same action, and the scroll positions are dropped.
 */
using Android.Views;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnScrollChangeListener: Java.Lang.Object, View.IOnScrollChangeListener
{
    private readonly Action scrollChangedHandler;

    public OnScrollChangeListener(Action scrollChangedHandler)
    {
        this.scrollChangedHandler = scrollChangedHandler;
    }

    public void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
    {
        scrollChangedHandler?.Invoke();
    }

    public void OnScrollChanged()
    {
        scrollChangedHandler?.Invoke();
    }
}
