/*
 * Hosts a horizontally swipable calendar: a ViewPager whose adapter builds one
 * MeldabexCalendarView per month from MinCalendarDate to MaxCalendarDate. Setting either bound, or
 * a change notification from the bound collection, reloads the page count. ItemsSource is
 * forwarded to the adapter as Events. CurrentMonthDate moves the pager without raising an event,
 * while user swipes update it and raise CurrentMonthDateChanged. Selection flows down through the
 * adapter and back up through SelectedDateChanged, and the pager height follows the visible
 * month's IntristicViewHeight.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using MvvmCross.Binding.Attributes;
using MvvmCross.WeakSubscription;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Droid.Phone.Base.Listeners;

namespace Meldabex.Droid.Phone.Controls.MeldabexCalendarView
{
    public class MeldabexSwipeCalendar : LinearLayout
    {
        public MeldabexSwipeCalendar(Context context) : base(context)
        {
            Initialize(context);
        }

        public MeldabexSwipeCalendar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public MeldabexSwipeCalendar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// Weak subscription to the current ItemsSource collection; it is disposed whenever the
        /// source is replaced.
        /// </summary>
        private IDisposable subscription;

        private ViewPager viewPager;
        private MeldabexSwipeCalendarPageAdapter adapter;
        /// <summary>
        /// Fallback pager height of 288dp, equal to six 48dp rows, used until a visible month view
        /// can be found.
        /// </summary>
        protected int defaultViewHeight;

        private DateTimeOffset? maxCalendarDate;

        /// <summary>
        /// Both bounds must be set, with Min before Max, for any pages to exist; each assignment
        /// reloads.
        /// </summary>
        public DateTimeOffset? MaxCalendarDate
        {
            get => maxCalendarDate;
            set
            {
                maxCalendarDate = value;
                Reload();
            }
        }

        private DateTimeOffset? minCalendarDate;

        public DateTimeOffset? MinCalendarDate
        {
            get => minCalendarDate;
            set
            {
                minCalendarDate = value;
                Reload();
            }
        }

        public event EventHandler CurrentMonthDateChanged;

        private DateTimeOffset? currentMonthDate;

        public DateTimeOffset? CurrentMonthDate
        {
            get => currentMonthDate;
            set
            {

                // Only a real change repositions the pager, and it does so without raising
                // CurrentMonthDateChanged.
                if (currentMonthDate != value)
                {
                    currentMonthDate = value;
                    SetCurrentPageIfNeeded(currentMonthDate);
                }
            }
        }

        private void SetCurrentPageIfNeeded(DateTimeOffset? monthDate)
        {
            if (monthDate.HasValue && adapter != null && viewPager != null)
            {
                int targetPageNumber = DateToCalendarPageNumber(monthDate.Value);

                // Skips the move when the pager is already on the page or the page is past the
                // adapter's count; for example, with 12 pages, target 12 is ignored.
                if (targetPageNumber != viewPager.CurrentItem && adapter.Count > targetPageNumber)
                {
                    // Posted so the move runs after pending layout and adapter changes; the flag
                    // makes the resulting OnPageChanged treat it as positioning rather than a user
                    // swipe.
                    viewPager.Post(() =>
                    {
                        firstSelectNearestMatch = true;
                        viewPager.SetCurrentItem(targetPageNumber, false);
                        firstSelectNearestMatch = false;
                    });
                }
            }

        }

        public event EventHandler SelectedDateChanged;

        private DateTimeOffset? selectedDate;

        /// <summary>
        /// Pushes the date to every live month view through the adapter without raising
        /// SelectedDateChanged; the adapter exists from construction on.
        /// </summary>
        public DateTimeOffset? SelectedDate
        {
            get => selectedDate;
            set
            {
                selectedDate = value;
                adapter.SelectedDate = value;
            }
        }


        private IEnumerable<MatchCalendarEvent> _itemsSource;

        [MvxSetToNullAfterBinding]
        public virtual IEnumerable<MatchCalendarEvent> ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                // Assigning the same instance again is a no-op, so the subscription is not
                // rebuilt.
                if (ReferenceEquals(_itemsSource, value))
                    return;

                if (subscription != null)
                {
                    subscription.Dispose();
                    subscription = null;
                }

                _itemsSource = value;
                var newObservable = _itemsSource as INotifyCollectionChanged;
                if (newObservable != null)
                {
                    // A change notification from the collection runs Reload, which rebuilds the
                    // month range.
                    subscription = newObservable.WeakSubscribe(CollectionChangedOnCollectionChanged);
                }
                RefreshEvents();
            }
        }

        private bool firstSelectNearestMatch = false;

        private void Initialize(Context context)
        {
            Orientation = Orientation.Vertical;
            defaultViewHeight = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 288, Resources.DisplayMetrics);
            adapter = new MeldabexSwipeCalendarPageAdapter(context);

            // Writes the backing field rather than the property, so the tapped date is not pushed
            // back into the adapter; hosts read SelectedDate after the event.
            adapter.SelectedDateChanged += (sender, e) =>
            {
                selectedDate = e;
                SelectedDateChanged?.Invoke(this, null);
            };

            viewPager = new ViewPager(context);
            viewPager.Id = Resource.Id.pageCalendarView;
            viewPager.Adapter = adapter;
            
            // The height given here is only a placeholder; UpdateViewPagerHeight replaces it with
            // a pixel value.
            AddView(viewPager, new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));

            UpdateViewPagerHeight();

            viewPager.AddOnPageChangeListener(new OnPageChangeListener(OnPageChanged));
            // When the adapter adds a month view, the height is recomputed so it can match that
            // month's rows.
            viewPager.ChildViewAdded += (sender, e) =>
            {
                UpdateViewPagerHeight();
            };
        }

        private void OnPageChanged(int obj)
        {
            // The backing field is updated directly, so a swipe does not call
            // SetCurrentPageIfNeeded again.
            currentMonthDate = CalendarPageNumberToDate(obj);
            // Page changes made by SetCurrentPageIfNeeded are treated as positioning and are not
            // reported to the host.
            if (firstSelectNearestMatch)
            {
                firstSelectNearestMatch = false;
            }
            else
            {
                CurrentMonthDateChanged?.Invoke(this, null);
            }

            UpdateViewPagerHeight();
        }

        /// <summary>
        /// Page index is the whole-month distance from the adapter's first month. For example, a
        /// year difference of 1 and a month difference of -9 gives 12 - 9 = 3. Earlier dates clamp
        /// to page 0.
        /// </summary>
        private int DateToCalendarPageNumber(DateTimeOffset? date)
        {
            var monthDate = adapter?.FirstMonthDate;

            if (monthDate != null && date != null)
            {
                int deltaMonth = DatesMonthDelta(monthDate.Value, date.Value);
                return Math.Max(0, deltaMonth);
            }

            return 0;
        }

        private DateTimeOffset? CalendarPageNumberToDate(int pageNumber)
        {
            var date = adapter?.FirstMonthDate;
            if (date != null)
            {
                return date.Value.AddMonths(pageNumber);
            }
            return null;
        }

        /// <summary>
        /// The visible month view is found by its position tag; before it exists, the default
        /// height is used.
        /// </summary>
        private void UpdateViewPagerHeight()
        {
            var visibleCalendar = viewPager != null ? adapter?.GetVisibleCalendarView(viewPager) : null;

            int height = defaultViewHeight;
            if (visibleCalendar != null && visibleCalendar.IntristicViewHeight > 0)
            {
                height = (int)visibleCalendar.IntristicViewHeight;
            }

            if (viewPager != null)
            {
                // The params are the LinearLayout params set in AddView, so the cast matches.
                var viewLayoutParams = viewPager.LayoutParameters as LayoutParams;
                viewLayoutParams.Height = height;
                viewPager.LayoutParameters = viewLayoutParams;
            }

            RequestLayout();

        }

        private void CollectionChangedOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Reload();
        }

        private void Reload()
        {
            // Min one month and Max three months later gives 4 pages; a Min in the same month but
            // earlier gives 1 page. A missing or non-increasing range gives 0 pages.
            if (MinCalendarDate != null && MaxCalendarDate != null && MinCalendarDate < MaxCalendarDate)
            {
                SetMonths(DatesMonthDelta(MinCalendarDate.Value, MaxCalendarDate.Value) + 1);
            }
            else
            {
                SetMonths(0);
            }
        }

        /// <summary>
        /// Counts calendar months only and ignores days: (year difference × 12) + month difference.
        /// </summary>
        private int DatesMonthDelta(DateTimeOffset min, DateTimeOffset max)
        {
            return (max.Year - min.Year) * 12 + (max.Month - min.Month);
        }

        /// <summary>
        /// The range starts at MinCalendarDate, or at the current time when it is unset.
        /// Reassigning the adapter makes the ViewPager rebuild its pages for the new count before
        /// the current month is restored.
        /// </summary>
        private void SetMonths(int count)
        {
            adapter.SetRange(MinCalendarDate ?? DateTimeOffset.Now, count);

            viewPager.Adapter = adapter;
            SetCurrentPageIfNeeded(currentMonthDate);

            UpdateViewPagerHeight();
        }

        private void RefreshEvents()
        {
            if (adapter != null)
            {
                adapter.Events = ItemsSource;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
