/*
 * Reports only page selection from a ViewPager, passing the new page index to a delegate. The
 * scroll progress and scroll state callbacks are left empty, so those events are dropped.
 */
using AndroidX.ViewPager.Widget;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
{
    private Action<int> onPageSelected;

    public OnPageChangeListener(Action<int> onPageSelected)
    {
        this.onPageSelected = onPageSelected;
    }

    public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
    {
    }

    public void OnPageScrollStateChanged(int state)
    {
    }

    public void OnPageSelected(int position)
    {
        onPageSelected(position);
    }
}
