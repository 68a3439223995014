/*
 * Shows a MediaPodcastsTabViewModel as one scrolling card with three item lists: a buttons strip,
 * a new-episodes list and a horizontal podcast grid with two rows. DoInit finds the child views
 * and gives each list an adapter and a template selector that maps one item view model type to one
 * item view holder and layout. Update connects each list to its section of ViewModel.Items by
 * position, only on its first call with a view model; later calls just redraw the grid. ScrollToUp
 * returns the scroll view to the top, and the More label runs the new-episodes section's command.
 */
using Android.Views;
using AndroidX.Core.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Droid.Phone.Views.ViewHolders.Match;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Android.Widget;
using Android.Views.Animations;
using Meldabex.Droid.Phone.Controls;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media
{
    public class MediaPodcastsTabViewHolder : CardViewHolder<MediaPodcastsTabViewModel>, IVisibleViewHolder, IScrollableViewHolder
    {
        NestedScrollView scollView;
        BindableLinearLayout contentLinearLayout;
        ActionSheetButton filterActionSheetButton;
        BindableLinearLayout buttonsLinearLayout;

        BindableLinearLayout newEpisodesLinearLayout;

        MvxRecyclerView podcastsRecyclerView;
        TextView moreTextView;

        /// <summary>
        /// Set by the first Update that has a view model, so the sections' ItemsSource values are
        /// assigned once per holder.
        /// </summary>
        bool isSetuped;
        public MediaPodcastsTabViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        /// <summary>
        /// Runs once per holder; every later binding and refresh relies on the views and adapters
        /// set up here.
        /// </summary>
        protected override void DoInit(Android.Views.View view)
        {
            base.DoInit(view);

            scollView = view.FindViewById<NestedScrollView>(2131296950);
            contentLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.content);
            filterActionSheetButton = view.FindViewById<ActionSheetButton>(Resource.Id.filterActionSheetButton);
            buttonsLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.buttonsLinearLayout);

            newEpisodesLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.newEpisodesLinearLayout);

            podcastsRecyclerView = view.FindViewById<MvxRecyclerView>(2131297043);

            moreTextView = view.FindViewById<TextView>(Resource.Id.moreTextView);

            // The filter button is hidden, but it still gets a template selector for
            // FilterCategoryItemViewModel items.
            filterActionSheetButton.Visibility = ViewStates.Gone;
            filterActionSheetButton.ItemTemplateSelector = new Adapters.TemplateSelectors.TemplateSelector()
                .AddElement<FilterCategoryItemViewModel, FilterCategoryItemViewHolder>(Resource.Layout.item_list_card_view);

            // Both linear layouts share this holder's BindingContext, so their item holders bind
            // in the same context.
            buttonsLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
            buttonsLinearLayout.ItemTemplateSelector = new Adapters.TemplateSelectors.TemplateSelector()
                .AddElement<MediaPodcastsButtomItemViewModel, Podcasts.MediaPodcastsButtomItemViewHolder>(Resource.Layout.item_media_podcasts_buttons);

            newEpisodesLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
            newEpisodesLinearLayout.ItemTemplateSelector = new Adapters.TemplateSelectors.TemplateSelector()
                .AddElement<Core.ViewModels.Media.Items.Podcasts.Items.EpisodeItemViewModel, Podcasts.MediaPodcastsNewEpisodeItemViewHolder>(Resource.Layout.item_media_podcasts_new_episode);


            moreTextView.SetOnTouchListener(new Listeners.ViewOnTouchListener(OnMoreTextViewTouch));
            podcastsRecyclerView.Adapter = new Adapters.RecycleViewBindableAdapter(BindingContext);
            // A span count of 2 with horizontal orientation lays the podcasts out in two rows that
            // scroll sideways.
            podcastsRecyclerView.SetLayoutManager(new MvxGuardedGridLayoutManager(view.Context, 2, (int)Android.Widget.Orientation.Horizontal, false));
            podcastsRecyclerView.ItemTemplateSelector = new Adapters.TemplateSelectors.TemplateSelector()
                .AddElement<Core.ViewModels.Media.Items.Podcasts.Items.PodcastItemViewModel, Podcasts.MediaMeldabexPodcastItemViewHolder>(2131493052);
            podcastsRecyclerView.AddOnItemTouchListener(new Match.LiveTab.DisallowInterceptItemTouchListener());

            buttonsLinearLayout.SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
        }

        /// <summary>
        /// Returns without effect while no view model is bound, and isSetuped stays false, so a
        /// later call still does the first-time setup.
        /// </summary>
        public void Update()
        {
            if (ViewModel == null)
            {
                return;
            }

            // Once set up, only the grid is told to redraw; the two linear layouts keep their
            // existing sources.
            if (isSetuped)
            {
                (podcastsRecyclerView.Adapter as MvxRecyclerAdapter).NotifyDataSetChanged();
                return;
            }

            isSetuped = true;

            // The sections are read by position: index 0 is the buttons section, 1 the new
            // episodes and 2 the podcasts. If the view model changes that order, these casts
            // produce null.
            buttonsLinearLayout.ItemsSource = (ViewModel.Items[0] as Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection.MediaPodcastsButtonSectionViewModel).Items;

            newEpisodesLinearLayout.ItemsSource = (ViewModel.Items[1] as Core.ViewModels.Media.Items.Podcasts.NewEpisodesSection.NewEpisodesSectionViewModel).Items;

            podcastsRecyclerView.ItemsSource = (ViewModel.Items[2] as Core.ViewModels.Media.Items.Podcasts.MeldabexPodcastsSection.MeldabexPodcastsSectionViewModel).Items;
        }

        public void ScrollToUp()
        {
            this.scollView.ScrollTo(0, 0);
        }

        /// <summary>
        /// Returns true so the touch is consumed; the command runs once, when the finger is lifted.
        /// </summary>
        bool OnMoreTextViewTouch(View v, MotionEvent e)
        {
            // Reads the same index-1 section as Update; the null-conditional calls make a missing
            // section or command do nothing.
            if (e.Action == MotionEventActions.Up)
            (ViewModel.Items[1]

            as Core.ViewModels.Media.Items.Podcasts.NewEpisodesSection.NewEpisodesSectionViewModel)

            
            ?.OpenMoreNewEpisodesCommand?.Execute();


            return true;
        }



    }
}
