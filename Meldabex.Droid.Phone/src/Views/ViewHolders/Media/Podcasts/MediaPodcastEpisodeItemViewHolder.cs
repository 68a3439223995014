/*
 * Shows an EpisodeItemViewModel as a row with title, duration and date; tapping the row runs
 * ShowCommand. The more icon opens a bottom action sheet of EpisodeButtonItemViewModel entries,
 * which EpisodeButtonItemViewHolder draws. The sheet is created on the first tap and released when
 * the holder is disposed.
 */
using Android.Media;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Android.Views;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Controls.ActionSheet;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Controls;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts
{
    public class MediaPodcastEpisodeItemViewHolder : CardViewHolder<EpisodeItemViewModel>
    {
        private ImageView moreImageView;
        private TextView titleTextView;
        private TextView durationTextView;
        private TextView dateTextView;

        /// <summary>
        /// Null until the first more-icon tap, and null again after Dispose.
        /// </summary>
        private BottomActionSheetView bottomActionSheetView;

        private View tapView;

        public MediaPodcastEpisodeItemViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);
            moreImageView = view.FindViewById<ImageView>(Resource.Id.moreImageView);
            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            durationTextView = view.FindViewById<TextView>(Resource.Id.durationTextView);
            dateTextView = view.FindViewById<TextView>(Resource.Id.dateTextView);

            tapView = view.FindViewById<View>(Resource.Id.tapView);

            // Rounds the corners of this view with a 2 dp radius, converted to pixels.
            view.FindViewById<View>(2131296581).SetRoundedCorners(SystemExtentionMethods.DpToPx(2));

            // Returns true so the touch is consumed and never reaches the row's ShowCommand click;
            // Show runs once per tap, when the finger is lifted.
            moreImageView.SetOnTouchListener(new Listeners.ViewOnTouchListener((v, e) =>
            {
                if (e.Action == MotionEventActions.Up)
                    Show();

                return true;
            }));
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();
            set.Bind(durationTextView).For(v => v.Text).To(vm => vm.Duration);
            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
            set.Bind(dateTextView).For(v => v.Text).To(vm => vm.Date);
            // The row click is bound on ItemView; the more icon's listener keeps its own taps from
            // reaching this binding.
            set.Bind(ItemView).For(v => v.BindClick()).To(vm => vm.ShowCommand);
        }


        /// <summary>
        /// The sheet is built lazily on first use and then reused; its DataContext is taken from
        /// the view model present at each show, so a holder rebound to another episode shows that
        /// episode's actions.
        /// </summary>
        private void Show()
        {
            if (bottomActionSheetView == null)
            {
                bottomActionSheetView = new BottomActionSheetView(ItemView.Context);

                // The sheet's item holders use this row's BindingContext.
                bottomActionSheetView.Adapter = new RecycleViewBindableAdapter(BindingContext);
                bottomActionSheetView.ItemTemplateSelector = new TemplateSelector()
                    .AddElement<Core.ViewModels.Media.Items.Podcasts.Items.EpisodeButtonItemViewModel, EpisodeButtonItemViewHolder>(
                        Resource.Layout.item_bottom_action_sheet_button);
            }

            // DataContext is set before Show, so the sheet opens with the current episode's
            // actions.
            bottomActionSheetView.DataContext = ViewModel.ActionData;
            bottomActionSheetView.Show();
        }


        /// <summary>
        /// Calls the base Dispose first, then on explicit disposal disposes the sheet and drops the
        /// reference, so a later Show would build a new one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (bottomActionSheetView != null)
                {
                    bottomActionSheetView?.Dispose();
                    bottomActionSheetView = null;
                }
            }
        }
    }
}
