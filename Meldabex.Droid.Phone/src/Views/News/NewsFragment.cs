/*
 * News tab screen that lists articles in a paging recycler view, with view_more_item as the footer
 * and no header row. A template selector lets news rows use item_news while ad entries get their
 * own layouts. ScrollToTop lets the tab bar bring the list back to its first row.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Core.ViewModels.News;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.TabBar;
using S = Meldabex.Droid.Phone.Resource.Id;

namespace Meldabex.Droid.Phone.Views.News
{
    public class NewsFragment : MeldabexCommonFragment<NewsViewModel>, ITabFragment
    {
        private MvxRecyclerView _recycler;

        public NewsFragment() : base(Resource.Layout.fragment_news)
        {
            StatusBarType = Enums.StatusBarType.NotSet;
        }

        public TabType TabType => TabType.News;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _recycler = view.FindViewById<MvxRecyclerView>(S.fragment_recycler);
            _recycler.Adapter = new Adapters.PagingMvxRecyclerAdapter(BindingContext, ViewModel, Adapters.PagingMvxRecyclerAdapter.HeaderLayoutNotUsed, Resource.Layout.view_more_item, false);
            // News rows and the ad banners mixed among them.
            _recycler.ItemTemplateSelector = new Adapters.AdFoxTemplateSelector { BaseItemId = Resource.Layout.item_news };
        }

        public void ScrollToTop()
        {
            // Does nothing if it is called before OnViewCreated has found the recycler.
            _recycler?.ScrollToPosition(0);
        }
    }
}
