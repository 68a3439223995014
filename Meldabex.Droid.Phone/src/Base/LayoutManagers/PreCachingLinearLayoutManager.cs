/*
 * Linear layout manager that asks RecyclerView to lay out extra pixels beyond the visible area,
 * 1200 unless ExtraLayoutSpace is changed, so items just off screen are prepared before they
 * scroll in.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;

namespace Meldabex.Droid.Phone.Base.LayoutManagers;

public class PreCachingLinearLayoutManager : MvxGuardedLinearLayoutManager
{
    private const int DefaultExtraLayoutSpace = 1200;
    
    public int ExtraLayoutSpace { get => extraLayoutSpace; set => extraLayoutSpace = value; }
    private int extraLayoutSpace = DefaultExtraLayoutSpace;

    public PreCachingLinearLayoutManager(Context context) : base(context)
    {
    }

    /// <summary>
    /// Orientation and ReverseLayout are applied after the single-argument base constructor rather
    /// than passed to it.
    /// </summary>
    public PreCachingLinearLayoutManager(Context context, int orientation, bool reverseLayout) : base(context)
    {
        Orientation = orientation;
        ReverseLayout = reverseLayout;
    }

    protected PreCachingLinearLayoutManager(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// The result is the current extraLayoutSpace: 1200 by default, or 500 after ExtraLayoutSpace =
    /// 500.
    /// </summary>
    protected override int GetExtraLayoutSpace(RecyclerView.State state)
    {
        if (extraLayoutSpace == DefaultExtraLayoutSpace) return DefaultExtraLayoutSpace;
        return extraLayoutSpace;
    }

}
