/*
 * Runs the Action property just before the view tree draws.
 */
using Android.Runtime;
using Android.Views;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class PreDrawListener : Java.Lang.Object, ViewTreeObserver.IOnPreDrawListener
{
    public Action Action { get; set; }

    public PreDrawListener(nint javaReference,JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public PreDrawListener()
    {
    }

    /// <summary>
    /// Any exception from Action is swallowed, and false is always returned, which cancels the
    /// current draw pass.
    /// </summary>
    public bool OnPreDraw()
    { 
        try
        {
            Action?.Invoke();
        }
        catch (System.Exception) {}

        return false;
    }
}
