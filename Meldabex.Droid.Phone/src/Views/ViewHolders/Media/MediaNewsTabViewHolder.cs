/*
 * Drives the news tab of the media section. DoInit finds the list, the pull-to-refresh layout and
 * the filter button once, and gives the button a template for category rows. Each attach to the
 * window builds a fresh list adapter for the current ViewModel, along with the row templates.
 * BindData feeds the list, the refresh state and the filter from the ViewModel. ScrollToUp, from
 * IScrollableViewHolder, jumps the list back to its first row.
 */
using Android.Views;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Controls;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media
{
    /// <summary>
    /// News tab of the media section: a refreshable, paged news list with banners and a bound
    /// category filter button.
    /// </summary>
    public class MediaNewsTabViewHolder : CardViewHolder<MediaNewsTabViewModel>, IScrollableViewHolder
    {
        private MvxRecyclerView contentRecyclerView;
        private MvxSwipeRefreshLayout swipeRefreshLayout;
        private ActionSheetButton filterActionSheetButton;

        public MediaNewsTabViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            contentRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.content_recycler_view);
            swipeRefreshLayout = view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            filterActionSheetButton = view.FindViewById<ActionSheetButton>(Resource.Id.filterActionSheetButton);

            // Filter categories are drawn by FilterCategoryItemViewHolder in the plain card
            // layout; the button gets its items through the DataContext bound in BindData.
            filterActionSheetButton.ItemTemplateSelector = new Adapters.TemplateSelectors.TemplateSelector()
                .AddElement<FilterCategoryItemViewModel, FilterCategoryItemViewHolder>(Resource.Layout.item_list_card_view);
        }

        /// <summary>
        /// The adapter is built here, not in DoInit, because it pages through the current
        /// ViewModel; each attach makes a new adapter and template selector.
        /// </summary>
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            contentRecyclerView.Adapter = new Adapters.RefreshRecyclerAdapter(BindingContext, ViewModel);

            // Only news items and AFBannerFrame banners are mapped to a layout and holder for this
            // list.
            contentRecyclerView.ItemTemplateSelector = new Adapters.TemplateSelectors.TypeByResourceTemplateSelector()
                .AddElement<Core.ViewModels.News.Items.NewsItemVm, News.MediaNewsItemViewHolder>(Resource.Layout.item_media_news)
                .AddElement<Core.ViewModels.Frames.AFBannerFrame, Match.LiveTab.AFBannerFrameItemViewHolder>(Resource.Layout.banner_frame_item);
        }

        protected override void BindData()
        {
            // The bindings described on the set take effect when it is disposed at the end of this
            // method.
            using var set = CreateBindingSet();
            set.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            // A row tap runs SelectionChangedCommand with the tapped item.
            set.Bind(contentRecyclerView).For(v => v.ItemClick).To(vm => vm.SelectionChangedCommand);

            // The spinner follows the ViewModel's Reloading flag, and a pull-down runs
            // ReloadCommand.
            set.Bind(swipeRefreshLayout).For(v => v.Refreshing).To(vm => vm.Reloading);
            set.Bind(swipeRefreshLayout).For(v => v.RefreshCommand).To(vm => vm.ReloadCommand);

            // The button takes the ViewModel's Filter as its own data context, so its inner
            // bindings resolve against the filter rather than this tab.
            set.Bind(filterActionSheetButton).For(v => v.DataContext).To(vm => vm.Filter);
        }

        public void ScrollToUp()
        {
            // Jumps to the first row without animation.
            contentRecyclerView.ScrollToPosition(0);
        }
    }
}
