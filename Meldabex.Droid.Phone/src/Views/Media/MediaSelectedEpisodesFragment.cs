/*
 * Shows selected podcast episodes in a recycler list with a filter action sheet, alongside an
 * empty-state scroll view, a list of new episodes and a link to the podcast gallery. The view
 * model drives the screen through bindings: list sources, the filter's data context and
 * visibility, a loading view, and the IsHaveSelectedEpisodes switch between the empty state and
 * the selected list. Tapping a selected row sends it to SelectionChangedCommand. OnCreateView must
 * look up the controls before binding them.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Binding;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Views.ViewHolders.Media;
using Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Media
{
    public class MediaSelectedEpisodesFragment : MeldabexCommonFragment<MediaSelectedEpisodesViewModel>
    {
        private BindableLinearLayout newEpisodesLinearLayout;

        private NestedScrollView emptySelectedEpisodesScrollView;
        private TextView toGalleryPodcastsTextView;

        private MvxRecyclerView selectedEpisodesRecyclerView;
        private Controls.ActionSheetButton filterActionSheetButton;
        private LinearLayout selectedEpisodesLinearLayout;
        private FrameLayout emptyView;

        private View backView;

        public MediaSelectedEpisodesFragment() : base(2131493272)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        /// <summary>
        /// Write-only binding target. True shows the selected-episodes section and hides the
        /// empty-state scroll view; false does the reverse. It touches the control fields directly,
        /// so it can only be set after InitializeControls has run.
        /// </summary>
        public bool IsHaveSelectedEpisodes
        {
            set
            {
                emptySelectedEpisodesScrollView.Visibility = value.ToInvertedVisibility();
                selectedEpisodesLinearLayout.Visibility = value.ToVisibility();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            InitializeControls(view);
            Bind();
            return view;
        }

        private void InitializeControls(View view)
        {
            emptySelectedEpisodesScrollView = view.FindViewById<NestedScrollView>(2131296608);
            newEpisodesLinearLayout = view.FindViewById<BindableLinearLayout>(2131296955);
            toGalleryPodcastsTextView = view.FindViewById<TextView>(2131297314);
            selectedEpisodesRecyclerView = view.FindViewById<MvxRecyclerView>(2131297146);
            filterActionSheetButton = view.FindViewById<Controls.ActionSheetButton>(2131296636);
            selectedEpisodesLinearLayout = view.FindViewById<LinearLayout>(2131297145);
            emptyView = view.FindViewById<FrameLayout>(2131296609);
            backView = view.FindViewById<View>(2131296392);




            // Both adapters take the fragment's binding context, so item holders bind against it.
            // Each list maps EpisodeItemViewModel to its own holder and layout: one for
            // new-episode rows and one for selected rows.
            newEpisodesLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)BindingContext);
            newEpisodesLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<EpisodeItemViewModel, MediaPodcastsNewEpisodeItemViewHolder>(2131493049);

            selectedEpisodesRecyclerView.Adapter = new Adapters.RecycleViewBindableAdapter((MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)BindingContext);
            selectedEpisodesRecyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<EpisodeItemViewModel, SelectedEpisodeItemViewHolder>(2131493081);



            // The action sheet's items are filter categories; its data context is set by the
            // Filter binding in Bind.
            filterActionSheetButton.ItemTemplateSelector = new TemplateSelector()
                .AddElement<FilterCategoryItemViewModel, FilterCategoryItemViewHolder>(2131492970);
        }

        private void Bind()
        {
            using var set = CreateBindingSet();
            set.Bind(newEpisodesLinearLayout)
                .For(v => v.ItemsSource)
                .To(vm => vm.NewEpisodesItems);

            set.Bind(toGalleryPodcastsTextView)
                .For(v => v.BindClick())
                .To(vm => vm.ShowGalleryEpisodesCommand);

            set.Bind(backView)
                .For(v => v.BindClick())
                .To(vm => vm.CloseCommand);

            set.Bind(filterActionSheetButton)
                .For(v => v.DataContext)
                .To(vm => vm.Filter);

            // A property with no getter cannot appear in an expression lambda, so this target is
            // named by string.
            set.Bind(this)
                .For("IsHaveSelectedEpisodes")
                .To(vm => vm.IsHaveSelectedEpisodes);

            set.Bind(filterActionSheetButton)
                .For(v => v.BindVisible())
                .To(vm => vm.ShowFilter);

            // The FrameLayout is shown only while Loading is true.
            set.Bind(emptyView)
                .For(v => v.BindVisible())
                .To(vm => vm.Loading);

            set.Bind(selectedEpisodesRecyclerView)
                .For(v => v.ItemsSource)
                .To(vm => vm.SelectedEpisodesItems);

            // The binding targets the adapter's ItemClick, so a tap on a selected row invokes
            // SelectionChangedCommand.
            set.Bind(selectedEpisodesRecyclerView.Adapter)
                .For(v => v.ItemClick)
                .To(vm => vm.SelectionChangedCommand);
        }
    }
}
