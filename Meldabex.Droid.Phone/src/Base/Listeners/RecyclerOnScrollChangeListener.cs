/*
 * Relays RecyclerView scroll-state changes and scroll steps to two optional actions. Each receives
 * the list plus either the new state or the dx, dy deltas.
 */
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class RecyclerOnScrollChangeListener : RecyclerView.OnScrollListener
{
    private readonly Action<RecyclerView, int> _onScrollStateChanged;
    private readonly Action<RecyclerView, int, int> _onScrolled;

    public RecyclerOnScrollChangeListener
    (
        Action<RecyclerView, int> onScrollStateChanged = null,
        Action<RecyclerView, int, int> onScrolled = null
    )
    {
        _onScrollStateChanged = onScrollStateChanged;
        _onScrolled = onScrolled;
    }

    /// <summary>
    /// newState is one of RecyclerView's scroll-state constants: idle, dragging or settling.
    /// Neither override calls the base method.
    /// </summary>
    public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
    {
        _onScrollStateChanged?.Invoke(recyclerView, newState);
    }

    public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
    {
        _onScrolled?.Invoke(recyclerView, dx, dy);
    }
}
