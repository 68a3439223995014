/*
 * Forwards view clicks to a delegate with the clicked view; a null delegate makes clicks do
 * nothing.
 */
using Android.Views;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnClickListener : Java.Lang.Object, View.IOnClickListener
{
    private Action<View> _onClick;

    public OnClickListener(Action<View> onClick)
    {
        _onClick = onClick;
    }

    public void OnClick(View v)
    {
        _onClick?.Invoke(v);
    }
}
