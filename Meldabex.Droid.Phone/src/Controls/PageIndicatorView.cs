using Android.Content;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace Meldabex.Droid.Phone.Controls
{
    /// <summary>
    /// Dots under a pager, one per page (Count), the shown page's dot selected (Selection). Set up
    /// with a pager, it follows the pager's pages.
    /// </summary>
    public class PageIndicatorView : View
    {
        private ViewPager _viewPager;
        private PageChangeListener _pageChangeListener;

        public PageIndicatorView(Context context) : base(context)
        {
        }

        public int Count { get; private set; }

        public int Selection { get; private set; }

        /// <summary>Takes the pager's page count and current page, and follows its page changes.</summary>
        public void SetViewPager(ViewPager viewPager)
        {
            if (_viewPager != null && _pageChangeListener != null)
                _viewPager.RemoveOnPageChangeListener(_pageChangeListener);

            _viewPager = viewPager;
            Count = viewPager?.Adapter?.Count ?? 0;
            Selection = viewPager?.CurrentItem ?? 0;

            if (viewPager != null)
            {
                _pageChangeListener ??= new PageChangeListener(this);
                viewPager.AddOnPageChangeListener(_pageChangeListener);
            }
        }

        private class PageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            private readonly PageIndicatorView _indicator;

            public PageChangeListener(PageIndicatorView indicator)
            {
                _indicator = indicator;
            }

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            public void OnPageScrollStateChanged(int state)
            {
            }

            public void OnPageSelected(int position)
            {
                _indicator.Count = _indicator._viewPager?.Adapter?.Count ?? 0;
                _indicator.Selection = position;
            }
        }
    }
}
