/*
 * Shows a timeout row from an EventItemViewModel: a title and the two team scores, each bound
 * straight to a text view. Unlike the main event holder, it has no per-type styling, so the row's
 * look comes only from its layout.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class EventLiveTabTimeoutItemViewHolder : CardViewHolder<EventItemViewModel>
    {
        private TextView titleTextView;
        private TextView onTheRoadTeamScoreTextView;
        private TextView homeTeamScoreTextView;

        public EventLiveTabTimeoutItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            homeTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.homeTeamScoreTextView);
            onTheRoadTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.onTheRoadTeamScoreTextView);
        }

        /// <summary>
        /// Binds three text views one-to-one to Title, HomeTeamScore and OnTheRoadTeamScore; the
        /// bindings take effect when the set is disposed at the end of the using block.
        /// </summary>
        protected override void BindData()
        {
            using (var set = CreateBindingSet<EventLiveTabTimeoutItemViewHolder, EventItemViewModel>())
            {
                set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
                set.Bind(homeTeamScoreTextView).For(v => v.Text).To(vm => vm.HomeTeamScore);
                set.Bind(onTheRoadTeamScoreTextView).For(v => v.Text).To(vm => vm.OnTheRoadTeamScore);
            }
        }
    }
}
