using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.VideoNews;
using Meldabex.Core.ViewModels.VideoNews.Items;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab;
using Meldabex.Droid.Phone.Views.ViewHolders.Media.MeldabexTV;

namespace Meldabex.Droid.Phone.Views.VideoNews
{
    /// <summary>
    /// Video news list screen: the paged videos of the selected category, with banners, under the
    /// category title. Tapping a video opens it.
    /// </summary>
    public class VideoNewsFragment : MeldabexCommonFragment<VideoNewsViewModel>
    {
        public VideoNewsFragment() : base(Resource.Layout.videonews)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var titleTextView = view.FindViewById<TextView>(Resource.Id.tv_title);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            // The paging adapter loads more pages through the view model as the list nears its end,
            // and makes each row's holder the selector gives.
            recyclerView.Adapter = new RefreshRecyclerAdapter(BindingContext, ViewModel);
            recyclerView.ItemTemplateSelector = new TypeByResourceTemplateSelector()
                .AddElement<VideoNewsItemVm, MediaMeldabexTvVideoItemViewHolder>(Resource.Layout.item_media_meldabex_tv_video)
                .AddElement<AFBannerFrame, AFBannerFrameItemViewHolder>(Resource.Layout.banner_frame_item);
            // Tablets show two columns, phones one.
            recyclerView.SetLayoutManager(
                new GridLayoutManager(
                    Context,
                    Resources.GetBoolean(Resource.Boolean.isTablet) ? 2 : 1,
                    (int)Orientation.Vertical,
                    false));

            using var set = CreateBindingSet();
            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title.Title);
            set.Bind(recyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            set.Bind(recyclerView).For(v => v.ItemClick).To(vm => vm.SelectionChangedCommand);
        }
    }
}
