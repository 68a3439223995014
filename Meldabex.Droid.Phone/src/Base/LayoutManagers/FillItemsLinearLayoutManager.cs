/*
 * Lays out a RecyclerView list so its items split the list's width (horizontal) or height
 * (vertical) equally. Scrolling along that axis can be switched off through EnableScroll.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Base.LayoutManagers;

public class FillItemsLinearLayoutManager : LinearLayoutManager
{
    public bool EnableScroll { get; set; } = true;

    public FillItemsLinearLayoutManager(Context context) : base(context)
    {
    }

    public FillItemsLinearLayoutManager(Context context, int orientation, bool reverseLayout) : base(context,
        orientation, reverseLayout)
    {
    }

    public FillItemsLinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
        context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected FillItemsLinearLayoutManager(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(
        javaReference, transfer)
    {
    }

    /// <summary>
    /// Sizing happens in this check: the main-axis size of lp is overwritten with an equal integer
    /// share before the base check runs. For example, Width 1000 with 3 items gives 333 each,
    /// leaving 1 pixel unused.
    /// </summary>
    public override bool CheckLayoutParams(RecyclerView.LayoutParams lp)
    {
        switch (Orientation)
        {
            case Horizontal: lp.Width = Width / ItemCount; break;
            case Vertical: lp.Height = (Height / ItemCount); break;
        }

        return base.CheckLayoutParams(lp);
    }

    /// <summary>
    /// Only the axis matching Orientation follows EnableScroll; the cross axis keeps the base
    /// answer.
    /// </summary>
    public override bool CanScrollHorizontally()
    {
        if (Orientation == Horizontal)
            return EnableScroll;

        return base.CanScrollHorizontally();
    }

    public override bool CanScrollVertically()
    {
        if (Orientation == Vertical)
            return EnableScroll;

        return base.CanScrollVertically();
    }
}
