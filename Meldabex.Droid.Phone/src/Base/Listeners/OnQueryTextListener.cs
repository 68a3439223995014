/*
 * Feeds SearchView submit and text-change events to string functions whose bool result tells
 * SearchView whether the event was handled.
 */
using AndroidX.AppCompat.Widget;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnQueryTextListener : Java.Lang.Object, SearchView.IOnQueryTextListener
{
    private Func<string, bool> onQueryTextSubmited;
    private Func<string, bool> onQueryTextChanged;

    public OnQueryTextListener(Func<string, bool> onQueryTextSubmited, Func<string, bool> onQueryTextChanged = null)
    {
        this.onQueryTextSubmited = onQueryTextSubmited;
        this.onQueryTextChanged = onQueryTextChanged;
    }

    /// <summary>
    /// With no change function, every edit is reported handled by returning true.
    /// </summary>
    public bool OnQueryTextChange(string newText)
    {
        return onQueryTextChanged?.Invoke(newText) ?? true;
    }

    public bool OnQueryTextSubmit(string query)
    {
        return onQueryTextSubmited(query);
    }
}
