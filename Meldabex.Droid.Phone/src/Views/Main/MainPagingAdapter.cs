/*
 * A paging recycler adapter whose header holds a nested view pager. Each time the base creates the
 * header view holder, this adapter gives that pager a new MvxPagerAdapter built from the stored
 * context, fragment manager and tablet flag.
 */
using MvvmCross.Binding.BindingContext;
using Android.Content;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Views.News;

namespace Meldabex.Droid.Phone.Views.Main
{
    public class MainPagingAdapter : PagingMvxRecyclerAdapter
    {
        private Context _context;
        private FragmentManager _fm;
        private bool _isTablet;

        public MainPagingAdapter(Context context, FragmentManager fm, IMvxBindingContext bindingContext, RefreshViewModel vm, int headerLayout = HeaderLayoutNotUsed, int footerLayout = Resource.Layout.busy_indicator_view, bool isTablet = false) : base(bindingContext, vm, headerLayout, footerLayout, isTablet)
        {
            _context = context;
            _fm = fm;
            _isTablet = isTablet;
        }

        protected override RecyclerView.ViewHolder CreateHeaderViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var vh = base.CreateHeaderViewHolder(parent, viewType);
            // The header layout must contain main_view_pager; otherwise viewPager is null.
            var viewPager = vh.ItemView.FindViewById<MvxViewPager>(Resource.Id.main_view_pager);

            // Each new header holder gets a fresh pager adapter bound to this adapter's
            // BindingContext.
            viewPager.Adapter = new MvxPagerAdapter(_context, BindingContext, _fm, false, _isTablet);

            return vh;
        }
    }
}
