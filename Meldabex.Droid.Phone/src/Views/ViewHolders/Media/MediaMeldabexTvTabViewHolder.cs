/*
 * Binds a tab's card view holder to its view model in three steps. DoInit finds the recycler view,
 * swipe-refresh layout and filter button, and gives the filter button a template for filter
 * category items. OnAttachedToWindow installs the list adapter and item templates. BindData wires
 * the list, item clicks, pull-to-refresh and the filter to the view model. The later steps use the
 * view fields that DoInit sets, so they depend on it running first.
 */
using Android.Views;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Droid.Phone.Views.ViewHolders.Match;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Controls;
using Android.Widget;
using FrameLayout = Android.Widget.FrameLayout;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media
{
    /// <summary>
    /// Club TV tab: a refreshable video list with banners and a bound filter button.
    /// </summary>
    public class MediaMeldabexTvTabViewHolder : CardViewHolder<MediaMeldabexTvTabViewModel>
    {
        MvxRecyclerView contentRecyclerView;
        MvxSwipeRefreshLayout swipeRefreshLayout;

        ActionSheetButton filterActionSheetButton;

        public MediaMeldabexTvTabViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        protected override void DoInit(Android.Views.View view)
        {
            base.DoInit(view);


            contentRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.content_recycler_view);
            swipeRefreshLayout = view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            // FindViewById gives null when the layout lacks the id, and the template assignment
            // below would then throw, so the layout must contain all three views.
            filterActionSheetButton = view.FindViewById<ActionSheetButton>(Resource.Id.filterActionSheetButton);

            filterActionSheetButton.ItemTemplateSelector = new Adapters.TemplateSelectors.TemplateSelector()
                .AddElement<Core.ViewModels.Media.Items.Podcasts.Items.FilterCategoryItemViewModel, FilterCategoryItemViewHolder>(Resource.Layout.item_list_card_view);
        }

        /// <summary>
        /// The adapter is built here, not in DoInit, because it takes the current ViewModel; each
        /// attach makes a new adapter and template selector.
        /// </summary>
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();


            contentRecyclerView.Adapter = new Adapters.RefreshRecyclerAdapter(BindingContext, ViewModel, Adapters.RefreshRecyclerAdapter.HeaderLayoutNotUsed, 2131492896);

            // Only these two item types are mapped: video news items and banner frames each get
            // their own holder and layout.
            contentRecyclerView.ItemTemplateSelector = new Adapters.TemplateSelectors.TypeByResourceTemplateSelector()
                .AddElement<Core.ViewModels.VideoNews.Items.VideoNewsItemVm, MeldabexTV.MediaMeldabexTvVideoItemViewHolder>(Resource.Layout.item_media_meldabex_tv_video)
                .AddElement<Core.ViewModels.Frames.AFBannerFrame, Match.LiveTab.AFBannerFrameItemViewHolder>(Resource.Layout.banner_frame_item);
        }


        protected override void BindData()
        {
            using var set = CreateBindingSet();
            set.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            // MvvmCross passes the tapped item as the command parameter, so
            // SelectionChangedCommand receives the chosen video or banner.
            set.Bind(contentRecyclerView).For(v => v.ItemClick).To(vm => vm.SelectionChangedCommand);

            // Refreshing tracks Reloading both ways, so the spinner stops only when the view model
            // clears it.
            set.Bind(swipeRefreshLayout).For(v => v.Refreshing).To(vm => vm.Reloading);
            set.Bind(swipeRefreshLayout).For(v => v.RefreshCommand).To(vm => vm.ReloadCommand);


            // Setting DataContext makes the button work against the Filter view model rather than
            // the tab's own view model.
            set.Bind(filterActionSheetButton).For(v => v.DataContext).To(vm => vm.Filter);
        }
    }
}
