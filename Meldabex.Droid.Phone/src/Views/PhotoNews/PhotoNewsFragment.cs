/*
 * Lists photo news galleries in a paging recycler bound to the view model. Gallery rows and ad
 * items are mixed, and a no-data layout shows when there is nothing to list. The grid has one
 * column on phones and two on tablets.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Meldabex.Core.ViewModels.PhotoNews;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.PhotoNews
{
    public class PhotoNewsFragment : MeldabexCommonFragment<PhotoNewsViewModel>
    {
        public PhotoNewsFragment() : base(Resource.Layout.photonews)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var recyclerView = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.recyclerView);
            // The adapter reads its items from the view model. It uses the nodata_news layout when
            // the list is empty.
            recyclerView.Adapter = new PagingMvxRecyclerAdapter(
                BindingContext,
                ViewModel,
                noDataTemplateId: Resource.Layout.nodata_news);
            // Gallery rows and the ad banners mixed among them.
            recyclerView.ItemTemplateSelector = new AdFoxTemplateSelector { BaseItemId = Resource.Layout.item_news };
            // With isTablet true the span count is 2, otherwise 1; rows stack vertically and are
            // not reversed.
            recyclerView.SetLayoutManager(
                new GridLayoutManager(
                    Context,
                    Resources.GetBoolean(Resource.Boolean.isTablet) ? 2 : 1,
                    (int)Orientation.Vertical,
                    false));
        }
    }
}
