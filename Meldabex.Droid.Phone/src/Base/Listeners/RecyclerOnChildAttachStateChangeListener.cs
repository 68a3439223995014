/*
 * Forwards RecyclerView child attach and detach events to two optional actions, each receiving the
 * child view, so callers can react as rows enter or leave the window.
 */
using AndroidX.RecyclerView.Widget;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class RecyclerOnChildAttachStateChangeListener : Java.Lang.Object, RecyclerView.IOnChildAttachStateChangeListener
{
    private Action<Android.Views.View> onChildViewAttachedToWindow;
    private Action<Android.Views.View> onChildViewDetachedFromWindow;

    /// <summary>
    /// Either action may be omitted; its event is then ignored.
    /// </summary>
    public RecyclerOnChildAttachStateChangeListener(Action<Android.Views.View> onViewAttached = null,  Action<Android.Views.View> onViewDetached = null)
    {
        this.onChildViewAttachedToWindow = onViewAttached;
        this.onChildViewDetachedFromWindow = onViewDetached;
    }

    public void OnChildViewAttachedToWindow(Android.Views.View view)
    {
        onChildViewAttachedToWindow?.Invoke(view);
    }

    public void OnChildViewDetachedFromWindow(Android.Views.View view)
    {
        onChildViewDetachedFromWindow?.Invoke(view);
    }
}
