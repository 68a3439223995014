/*
 * Hosts a horizontal, snapping carousel of video items, together with the focused video's title
 * and a review button. Scroll events, caught by a listener that depends on the platform version,
 * read the first fully visible position and report it to the view model, which supplies
 * FocusedVideo for the title binding. Item taps go to SelectionChangedCommand, and the review
 * layout's click goes to ShowReviewCommand.
 */
using System;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.MeldabexTv;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Listeners;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class MeldabexTvItemViewHolder : CardViewHolder<MeldabexTvSectionViewModel>
    {
        private MvxRecyclerView meldabexTvRecyclerView;

        private TextView focusedTvTitleTextView;

        private LinearLayout matchReviewLinearLayout;

        public MeldabexTvItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            meldabexTvRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.MeldabexTvRecyclerView);
            focusedTvTitleTextView = view.FindViewById<TextView>(Resource.Id.FocusedTvTitleTextView);
            matchReviewLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.MatchReviewLinearLayout);

            // The snap helper settles a fling on a single item, so after scrolling stops one card
            // is normally fully visible and the focus handler receives a real index.
            var meldabexTvSnapHelper = new LinearSnapHelper();
            meldabexTvSnapHelper.AttachToRecyclerView(meldabexTvRecyclerView);
            // OnMeldabexTVScrolled casts the layout manager to LinearLayoutManager, so the manager
            // set here must stay that type.
            meldabexTvRecyclerView.SetLayoutManager(new LinearLayoutManager(Android.App.Application.Context, LinearLayoutManager.Horizontal, false));

            // Both branches call the same handler. The view tree observer path reports scrolls
            // anywhere in the tree, so the handler can also run when the carousel itself has not
            // moved.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
                // For API >= 23
                meldabexTvRecyclerView.SetOnScrollChangeListener(new OnScrollChangeListener(OnMeldabexTVScrolled));
            else
                meldabexTvRecyclerView.ViewTreeObserver.AddOnScrollChangedListener(new OnTreeScrollChangedListener(OnMeldabexTVScrolled));
            meldabexTvRecyclerView.AddOnItemTouchListener(new DisallowInterceptItemTouchListener());
            meldabexTvRecyclerView.HasFixedSize = true;
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(meldabexTvRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            set.Bind(meldabexTvRecyclerView).For(v => v.ItemClick).To(vm => vm.SelectionChangedCommand);
            set.Bind(focusedTvTitleTextView).For(v => v.Text).To(vm => vm.FocusedVideo.Title);
            set.Bind(matchReviewLinearLayout).For(v => v.BindClick()).To(vm => vm.ShowReviewCommand);
        }

        private void OnMeldabexTVScrolled()
        {
            // This returns -1 while no card is fully on screen, for example halfway between two
            // cards, and that value is skipped. Scroll callbacks fire many times per gesture, so
            // the command may receive the same index repeatedly.
            int focusedItemIndexChanged = (meldabexTvRecyclerView.GetLayoutManager() as LinearLayoutManager).FindFirstCompletelyVisibleItemPosition();
            if (focusedItemIndexChanged != -1)
                ViewModel.FocusedItemIndexChangedChanged.Execute(focusedItemIndexChanged);
        }
    }

    public class DisallowInterceptItemTouchListener : Java.Lang.Object, RecyclerView.IOnItemTouchListener
    {
        private int Y_BUFFER = 10;

        private float preX;

        private float preY;

        /// <summary>
        /// Returning false leaves the gesture with the RecyclerView; this method only stores the
        /// touch coordinates.
        /// </summary>
        public bool OnInterceptTouchEvent(RecyclerView recyclerView, Android.Views.MotionEvent e)
        {
            this.preX = e.GetX();
            this.preY = e.GetY();
            return false;
        }

        public void OnRequestDisallowInterceptTouchEvent(bool disallow)
        {
        }

        public void OnTouchEvent(RecyclerView recyclerView, Android.Views.MotionEvent @event)
        {
        }
    }
}
