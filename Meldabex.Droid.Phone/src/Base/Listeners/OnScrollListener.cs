/*
 * Notifies the public ScrollChange action on every RecyclerView scroll step, before the base
 * handler, without the dx and dy deltas.
 */
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Base.Listeners;

public  class OnScrollListener : RecyclerView.OnScrollListener
{
    public Action ScrollChange;
    public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
    {
        ScrollChange?.Invoke();
        base.OnScrolled(recyclerView, dx, dy);
    }
}
