/*
 * Invokes an action whenever the view tree reports that something in it scrolled. The callback
 * carries no positions, and a null action is ignored.
 */
using Android.Views;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnTreeScrollChangedListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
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
