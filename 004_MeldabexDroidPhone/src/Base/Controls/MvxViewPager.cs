using Android.Content;
using Android.Views;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;

namespace Meldabex.Droid.Phone.Base.Controls
{
    /// <summary>
    /// Pager whose pages come from an IMvxViewPagerAdapter.
    /// </summary>
    public partial class MvxViewPager : ViewGroup
    {
        public MvxViewPager(Context context) : base(context)
        {
        }

        public IMvxViewPagerAdapter Adapter { get; set; }
    }
}
