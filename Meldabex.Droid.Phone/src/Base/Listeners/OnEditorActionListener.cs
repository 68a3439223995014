/*
 * Passes keyboard editor actions, such as Done or Search, to one handler whose result says whether
 * the action was consumed.
 */
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnEditorActionListener : Java.Lang.Object, TextView.IOnEditorActionListener
{
    private Func<TextView, ImeAction, Android.Views.KeyEvent, bool> _handler;

    public OnEditorActionListener(Func<TextView, ImeAction, Android.Views.KeyEvent, bool> handler)
    {
        _handler = handler;
    }

    /// <summary>
    /// Without a handler the action is reported as not consumed.
    /// </summary>
    public bool OnEditorAction(TextView v, ImeAction actionId, Android.Views.KeyEvent e)
    {
        return _handler != null && _handler(v, actionId, e);
    }
}
