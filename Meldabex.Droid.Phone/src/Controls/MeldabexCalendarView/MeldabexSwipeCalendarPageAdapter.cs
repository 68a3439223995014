/*
 * Supplies one MeldabexCalendarView per ViewPager position, each showing FirstMonthDate plus that
 * many months and tagged with its position. Views are tracked from InstantiateItem until
 * DestroyItem, so new Events (filtered per month) and SelectedDate reach every live page. A date
 * tapped in any view becomes the shared selection and is re-raised to the host. SetRange only
 * stores the range; the owner must reassign the adapter to refresh the pager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Meldabex.Core.ViewModels.Matches.Items;

namespace Meldabex.Droid.Phone.Controls.MeldabexCalendarView
{
    public class MeldabexSwipeCalendarPageAdapter : PagerAdapter
    {
        public MeldabexSwipeCalendarPageAdapter(Context context)
        {
            this.context = context;
        }

        public event EventHandler<DateTimeOffset?> SelectedDateChanged;

        private DateTimeOffset? selectedDate;

        /// <summary>
        /// Only a real change is pushed to the live month views.
        /// </summary>
        public DateTimeOffset? SelectedDate
        {
            get => selectedDate;
            set
            {
                if (value != selectedDate)
                {
                    selectedDate = value;
                    calendars?.ForEach(obj => { obj.SelectedDate = value; });
                }
            }
        }

        private readonly Context context;
        /// <summary>
        /// Only the pages the ViewPager currently holds, so updates reach those views alone.
        /// </summary>
        private List<MeldabexCalendarView> calendars = new List<MeldabexCalendarView>();
        private int count;

        public IEnumerable<MeldabexCalendarView> Calendars => calendars;

        public override int Count => count;

        public DateTimeOffset FirstMonthDate { get; private set; }

        private IEnumerable<MatchCalendarEvent> events;

        /// <summary>
        /// Refilters events for each live view; pages created later are filtered in AddMonthView.
        /// </summary>
        public IEnumerable<MatchCalendarEvent> Events
        {
            get { return events; }
            set
            {
                events = value;
                foreach (var monthView in calendars)
                {
                    monthView.Events = EventsForMonth(monthView.Month);
                }
            }
        }

        /// <summary>
        /// Returns null for a view without a month. The Where query is deferred, so each view reads
        /// the current source each time it enumerates.
        /// </summary>
        private IEnumerable<MatchCalendarEvent> EventsForMonth(DateTimeOffset? month)
        {
            if (month == null)
            {
                return null;
            }

            return Events?.Where(t => t.Date.Year == month.Value.Year && t.Date.Month == month.Value.Month);
        }

        /// <summary>
        /// InitMonth has already run in CreateViewForPosition, so Month is known when events are
        /// filtered and logos are computed.
        /// </summary>
        private void AddMonthView(MeldabexCalendarView calendar)
        {
            calendars.Add(calendar);
            calendar.Events = EventsForMonth(calendar.Month);
            calendar.SelectedDate = SelectedDate;
            calendar.SelectedDateChanged += OneMonthCalrendarView_SelectedDateChanged;
        }


        private void RemoveMonthView(MeldabexCalendarView calendar)

        {
            calendar.SelectedDateChanged -= OneMonthCalrendarView_SelectedDateChanged;
            calendars.Remove(calendar);
        }

        /// <summary>
        /// Setting the property first updates the highlight in every live month, then the host is
        /// told.
        /// </summary>
        private void OneMonthCalrendarView_SelectedDateChanged(object sender,
            DateTimeOffset e)
        {
            this.SelectedDate = e;
            SelectedDateChanged?.Invoke(this, e);
        }

        private MeldabexCalendarView CreateViewForPosition(int position)
        {
            var calendarView = new MeldabexCalendarView(context);
            calendarView.InitMonth(this.FirstMonthDate.AddMonths(position));
            calendarView.Tag = CalendarTag(position);
            return calendarView;
        }

        private String CalendarTag(int position)
        {
            return $"MeldabexCalendarView_{position}";
        }

        /// <summary>
        /// InstantiateItem returns the view itself as the page key, so identity comparison is
        /// enough.
        /// </summary>
        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return view == obj;
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            var calendarView = CreateViewForPosition(position);
            ViewPager vp = container as ViewPager;
            AddMonthView(calendarView);
            vp.AddView(calendarView);
            return calendarView;
        }

        /// <summary>
        /// Unhooks the view before removing it, so destroyed pages no longer feed selection events.
        /// </summary>
        public override void DestroyItem(View container, int position, Java.Lang.Object view)
        {
            if (view is MeldabexCalendarView calendar)
            {
                RemoveMonthView(calendar);
            }

            ((container as ViewPager)).RemoveView(view as View);
        }

        /// <summary>
        /// Stores the range only; no data-change notification is sent.
        /// </summary>
        public void SetRange(DateTimeOffset firstMonthDate, int monthCount)
        {
            count = monthCount;
            FirstMonthDate = firstMonthDate;
        }

        /// <summary>
        /// Finds the page for CurrentItem through the tag given in CreateViewForPosition; returns
        /// null when that page has not been instantiated.
        /// </summary>
        public MeldabexCalendarView GetVisibleCalendarView(ViewPager viewPager)
        {
            if (viewPager == null)
            {
                return null;
            }

            return viewPager.FindViewWithTag(CalendarTag(viewPager.CurrentItem)) as MeldabexCalendarView;
        }
    }
}
