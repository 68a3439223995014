/*
 * Runs a parameterless action when a dialog is dismissed; the dialog itself is not passed on, and
 * a null action is ignored.
 */
using Android.Content;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class DialogOnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
{
    private Action _onDismiss;

    public DialogOnDismissListener(Action onDismiss)
    {
        _onDismiss = onDismiss;
    }

    public void OnDismiss(IDialogInterface dialog)
    {
        _onDismiss?.Invoke();
    }
}
