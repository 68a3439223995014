using System.Linq;
using Android.Content;
using Meldabex.Droid.Phone.Base.Controls;

namespace Meldabex.Droid.Phone.Controls
{
    /// <summary>
    /// Pager with a dot indicator (Pager): the indicator gets one dot per page of the adapter, the
    /// first page's selected.
    /// </summary>
    public class MvxViewPagerWithIndicator : MvxViewPager
    {
        private PageIndicatorLayout _pager;

        public MvxViewPagerWithIndicator(Context context) : base(context)
        {
        }

        public PageIndicatorLayout Pager
        {
            get => _pager;
            set
            {
                _pager = value;
                _pager?.InitPaging(Adapter?.ItemsSource?.Cast<object>().Count() ?? 0, 0);
            }
        }
    }
}
