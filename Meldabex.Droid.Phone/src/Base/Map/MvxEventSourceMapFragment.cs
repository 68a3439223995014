/*
 * Map fragment that exposes each fragment lifecycle callback as a C# event. Every event except
 * CreateCalled is raised before the base call, so listeners run ahead of the map's own handling.
 * OnCreate is split into CreateWillBeCalled before the base call and CreateCalled after it. The
 * fragment also acts as a touch listener that stops parent views from intercepting touches between
 * finger down and up, so dragging the map does not scroll an enclosing container.
 */
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Views;

namespace Meldabex.Droid.Phone.Base.Map;

public class MvxEventSourceMapFragment : SupportMapFragment, IMvxEventSourceFragment, View.IOnTouchListener
{
    /// <summary>
    /// Always true: Down passes it to RequestDisallowInterceptTouchEvent and Up passes its
    /// negation.
    /// </summary>
    readonly bool _preventParentScrolling = true;

    public event EventHandler<MvxValueEventArgs<Bundle>> CreateWillBeCalled;
    public event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
    public event EventHandler<MvxValueEventArgs<MvxCreateViewParameters>> CreateViewCalled;
    public event EventHandler StartCalled;
    public event EventHandler ResumeCalled;
    public event EventHandler PauseCalled;
    public event EventHandler StopCalled;
    public event EventHandler DestroyViewCalled;
    public event EventHandler DestroyCalled;
    public event EventHandler DetachCalled;
    public event EventHandler<MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;
    public event EventHandler DisposeCalled;

    public event EventHandler<MvxValueEventArgs<Android.Content.Context>> AttachCalled;

    public override void OnAttach(Android.Content.Context context)
    {
        AttachCalled.Raise(this, context);

        base.OnAttach(context);
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        CreateWillBeCalled.Raise(this, savedInstanceState);

        base.OnCreate(savedInstanceState);

        SafeCreateCalled(savedInstanceState);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        CreateViewCalled.Raise(this, new MvxCreateViewParameters(inflater, container, savedInstanceState));

        return base.OnCreateView(inflater, container, savedInstanceState);
    }

    public override void OnStart()
    {
        StartCalled.Raise(this);

        base.OnStart();
    }

    public override void OnResume()
    {
        ResumeCalled.Raise(this);

        base.OnResume();
    }

    public override void OnPause()
    {
        PauseCalled.Raise(this);

        base.OnPause();
    }

    public override void OnStop()
    {
        StopCalled.Raise(this);

        base.OnStop();
    }

    public override void OnDestroyView()
    {
        DestroyViewCalled.Raise(this);

        base.OnDestroyView();
    }

    public override void OnDestroy()
    {
        DestroyCalled.Raise(this);

        base.OnDestroy();
    }

    public override void OnDetach()
    {
        DetachCalled.Raise(this);

        base.OnDetach();
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
        SaveInstanceStateCalled.Raise(this, outState);

        base.OnSaveInstanceState(outState);
    }

    /// <summary>
    /// DisposeCalled fires only when disposing is true, not on the finalizer path where it is
    /// false.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisposeCalled.Raise(this);
        }

        base.Dispose(disposing);

    }

    /// <summary>
    /// If a CreateCalled handler throws, the event is raised a second time with a null bundle, as
    /// if no state had been saved. Handlers that ran before the failure therefore run again. An
    /// exception from that second raise propagates out of OnCreate.
    /// </summary>
    private void SafeCreateCalled(Bundle savedInstanceState)
    {
        try
        {
            CreateCalled.Raise(this, savedInstanceState);
        }
        catch
        {
            CreateCalled.Raise(this, null);
        }
    }

    /// <summary>
    /// On Down the parent is told not to intercept, and on Up it may intercept again; other actions
    /// leave that setting unchanged.
    /// </summary>
    public bool OnTouch(View view, MotionEvent e)
    {
        switch (e.ActionMasked)
        {
            case MotionEventActions.Down:
                view.Parent.RequestDisallowInterceptTouchEvent(_preventParentScrolling);
                break;
            case MotionEventActions.Up:
                view.Parent.RequestDisallowInterceptTouchEvent(!_preventParentScrolling);
                break;
        }

        // The event is passed to the view's own handler here. False is returned so the listener
        // does not report the event as consumed.
        view.OnTouchEvent(e);

        return false;
    }
}
