using Android.Content;
using Meldabex.Droid.Phone.Base.Controls;

namespace Meldabex.Droid.Phone.Controls
{
    /// <summary>
    /// Pager the user cannot swipe; its page changes only come from the view model.
    /// </summary>
    public partial class NonSwipeableMvxViewPager : MvxViewPager
    {
        public NonSwipeableMvxViewPager(Context context) : base(context)
        {
        }
    }
}
