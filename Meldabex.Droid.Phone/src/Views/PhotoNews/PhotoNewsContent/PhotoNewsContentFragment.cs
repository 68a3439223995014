/*
 * Shows a single photo news item as a list of comments with a photo header above it.
 * SetupMvxRecyclerView gives the list a comment adapter. Once that adapter inflates the header, it
 * lays out the header's inner recycler horizontally and gives its view pager a photo adapter.
 * OnViewCreated sets the caption at the top.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Meldabex.Core.Resources.PhotoNews;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.Comments;
using Meldabex.Droid.Phone.Views.PhotoNews.PhotoNewsContent;

namespace Meldabex.Droid.Phone.Views.PhotoNews.PhotoNewsContent
{
    public class PhotoNewsContentFragment : MeldabexCommonCommentFragment<PhotoNewsContentViewModel>
    {
        public PhotoNewsContentFragment()
            : base(Resource.Layout.photonewscontent)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Runs after base.OnViewCreated so the view already exists. The caption text comes
            // from the shared resource strings, not from the layout.
            view.FindViewById<global::Android.Widget.TextView>(Resource.Id.photonewscontent_top_lable).Text = PhotoNewsResources.SingleNewsTitle;
        }

        protected override void SetupMvxRecyclerView(MvvmCross.DroidX.RecyclerView.MvxRecyclerView recycler)
        {
            // ShowHeaderWhenEmpty keeps the photo header on screen even when there are no comments
            // yet. The list below it then falls back to the no-data layout.
            var photoAdapter = new CommentMvxRecyclerAdapter(
                BindingContext,
                ViewModel,
                Resource.Layout.comment_vertical_item,
                Resource.Layout.nodata_news)
            {
                ShowHeaderWhenEmpty = true,
                TuneHeaderView = view =>
                {
                    // The header's inner recycler scrolls sideways, unreversed.
                    view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.viewPagerContentRecyclerView)
                        .SetLayoutManager(new LinearLayoutManager(Context, (int) Orientation.Horizontal, false));

                    var viewPager = view.FindViewById<MvxViewPager>(Resource.Id.viewpager);
                    // The pager keeps its adapter when it is detached, so a header that scrolls
                    // off and back still has its photo adapter.
                    viewPager.DisposeAdapterOnDetached = false;
                    viewPager.Adapter = new PhotoNewsContentViewPagerAdapter();
                }
            };
            recycler.Adapter = photoAdapter;
        }
    }
}
