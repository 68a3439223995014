/*
 * Shows the match schedule list and scrolls it to the first active match whenever its items are
 * replaced. The adapter is created once the view exists, and its ItemsChanged hook is wired to
 * this fragment. The scroll target is computed by walking the list and counting the month header
 * rows the adapter inserts, so this walk must stay in step with the adapter's grouping.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Droid.Phone.Views._base.IgnoreRestorationException;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Meldabex.Droid.Phone.Views.Matches
{

    public class MatchesScheduleFragment : IgnoreMvxRestorationExceptionFragment
    {
        private MvxRecyclerView _mvxrecyclerview;

        public MatchesScheduleFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            // Inflated without a parent root, so the layout's own root becomes the fragment view.
            return this.BindingInflate(Resource.Layout.item_matches_schedule, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _mvxrecyclerview = view.FindViewById<MvxRecyclerView>(Resource.Id.matchesSchedule);

            var vm = ViewModel as MatchesViewModel;
            _mvxrecyclerview.Adapter = new MatchesMvxRecyclerAdapter(BindingContext, vm)
            {
                ItemsChanged = ItemsChanged
            };
        }

        private void ItemsChanged()
        {
            var list = _mvxrecyclerview.Adapter.ItemsSource as MvxObservableCollection<IMatchItemVM>;
            // With no active item, or a source that is not this collection type, the list is left
            // where it is.
            var firstActiveItem = list?.FirstOrDefault(x => x.Active);
            if (firstActiveItem == null)
                return;

            DateTimeOffset lastPeriod = default;
            int postionIndex = 0;
            // Mirrors the adapter layout: one header row per new month, then one row per item. For
            // example, with Jan (a, b) and Feb (c, active), the count runs a→2, b→3, then c→4,
            // which is c's row after headers at 0 and 3.
            foreach (var item in list)
            {
                var itemPeriod = new DateTimeOffset(item.Date.Year, item.Date.Month, 1, 0, 0, 0, TimeSpan.Zero);
                if (lastPeriod != itemPeriod)
                {
                    postionIndex++;
                    lastPeriod = itemPeriod;
                }

                if (item.Active)
                    break;

                postionIndex++;
            }

            if (postionIndex <= 0)
                return;

            var layoutManager = _mvxrecyclerview.GetLayoutManager() as LinearLayoutManager;
            if (layoutManager != null)
            {
                // The layout is set to stack from its end before scrolling to the active row.
                layoutManager.StackFromEnd = true;
                layoutManager.ScrollToPosition(postionIndex);
            }
        }

        public void ScrollToTop()
        {
            // Null-conditional so a call made before the view is created does nothing.
            _mvxrecyclerview?.ScrollToPosition(0);
        }
    }
}
