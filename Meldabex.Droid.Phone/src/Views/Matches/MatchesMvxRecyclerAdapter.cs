/*
 * Adapts the match list into rows grouped by month, with a month-name header before each group.
 * The grouping delegate computes each header's key and position from the items, and each holder is
 * created with its own binding context. Replacing ItemsSource raises ItemsChanged so the owning
 * view can react to the new list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Core.ViewModels;
using AndroidX.RecyclerView.Widget;
using static Meldabex.Droid.Phone.Adapters.GroupingPagingMvxRecyclerAdapter<string>;
using Meldabex.Core.ViewModels.Matches.Items;

namespace Meldabex.Droid.Phone.Views.Matches
{
    public class MatchesMvxRecyclerAdapter : GroupingPagingMvxRecyclerAdapter<string>
    {

        public Action ItemsChanged { get; set; }

        public override IEnumerable ItemsSource
        {
            get => base.ItemsSource;

            set
            {
                base.ItemsSource = value;

                // Raised only after the base setter has applied the new source, so handlers see
                // the updated list.
                ItemsChanged?.Invoke();
            }
        }

        public MatchesMvxRecyclerAdapter(IMvxBindingContext bindingContext, RefreshViewModel vm)
          : base(HandleGroupingKeyPositionSelectorDelegate, bindingContext, vm, Resource.Layout.item_match)
        {
            // Holders are built by this class's own creator instead of the base class's.
            ItemViewHolderCreator = MatchesViewHolderCreator;

            var screen = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity.WindowManager.DefaultDisplay;
            var windowDimensions = new Android.Graphics.Point();
            screen.GetSize(windowDimensions);
        }

        protected static List<KeyValuePair<string, int>> HandleGroupingKeyPositionSelectorDelegate(IEnumerable itemsSource)
        {
            var result = new List<KeyValuePair<string, int>>();

            // Items are bucketed by the first day of their month at zero offset, so every date in
            // the same year and month shares one key and time of day is ignored.
            var itemsByMonth = (itemsSource as MvxObservableCollection<IMatchItemVM>).GroupBy(x => new DateTimeOffset(x.Date.Year, x.Date.Month, 1, 0, 0, 0, TimeSpan.Zero));

            var position = 0;
            foreach (var itemsForMonth in itemsByMonth)
            {
                // The header text is the month name from the current culture, upper-cased.
                result.Add(new KeyValuePair<string, int>(itemsForMonth.Key.ToString("MMMM").ToUpperInvariant(), position));

                // Each header occupies one row of its own. For example, a month with 3 items has
                // its header at 0, so the next header lands at 0 + 3 + 1 = 4.
                position += itemsForMonth.Count() + 1;
            }

            return result;
        }

        private RecyclerView.ViewHolder MatchesViewHolderCreator(Android.Views.ViewGroup parent, int viewType)
        {
            // Each holder gets a fresh binding context built from the parent's Context and this
            // adapter's inflater holder.
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, context), context);
        }

        protected override void ExecuteCommandOnItem(ICommand command, object itemDataContext)
        {
            // Banner rows swallow item commands, so taps on them do nothing.
            if (itemDataContext is MatchAFBanner)
                return;

            base.ExecuteCommandOnItem(command, itemDataContext);
        }
    }
}
