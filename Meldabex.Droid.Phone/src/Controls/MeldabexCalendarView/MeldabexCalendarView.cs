/*
 * Draws one month as a seven-column grid of day cells, with Monday in the first column, and lets
 * the user pick a day that has an event. InitMonth must run first: it builds the CalendarDay list,
 * the leading blank-cell offset, the row count and the requested height. Assigning Events then
 * marks each day with an event, records the opponent logo string, and starts Glide loads into a
 * static bitmap cache shared by every instance; each finished load invalidates the view. OnDraw
 * computes the column width and draws each cell, and a touch Up inside the grid maps the point
 * back to a day and raises SelectedDateChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Bumptech.Glide;
using Meldabex.Core.ViewModels.Main.Items;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Helpers;


namespace Meldabex.Droid.Phone.Controls.MeldabexCalendarView
{
    public class MeldabexCalendarView : View
    {
        /// <summary>
        /// All three constructors run Initialize, so colors and dp-based sizes are ready whether
        /// the view is built in code or inflated from layout XML.
        /// </summary>
        public MeldabexCalendarView(Context context) : base(context)
        {
            Initialize();
        }

        public MeldabexCalendarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public MeldabexCalendarView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Captured once when the view is constructed; IsToday and the dimming of past logos
        /// compare against this value.
        /// </summary>
        private readonly DateTime Today = DateTime.Today.Date;
        private Color grayColor;
        private Color accentColor;
        private Color blackColor;
        private Color whiteColor;
        /// <summary>
        /// One entry per day of the month, with index 0 holding day 1; InitMonth replaces the whole
        /// list.
        /// </summary>
        private List<CalendarDay> days = new List<CalendarDay>();
        private float circleRadius;
        private float borderWidth;
        /// <summary>
        /// Height OnMeasure asks for: seven rows after Initialize, then rowsCount rows after
        /// InitMonth.
        /// </summary>
        private float minViewHeight;

        /// <summary>
        /// Stays null until InitMonth runs; the page adapter uses it to filter events for this
        /// view.
        /// </summary>
        private DateTimeOffset? month;

        private void Initialize()
        {
            SetColors();
            var resources = Resources;
            DisplayMetrics metrics = resources?.DisplayMetrics;

            // Calculate sizes from dps
            circleRadius = TypedValue.ApplyDimension(ComplexUnitType.Dip, 22, metrics);
            borderWidth = TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, metrics);
            // 48dp per row; at density 2 that is 96px, so the seven-row starting height is 672px.
            dayHeight = TypedValue.ApplyDimension(ComplexUnitType.Dip, 48, metrics);
            minViewHeight = dayHeight * 7;
        }

        /// <summary>
        /// With sideSpace set to 0 in OnDraw, this test covers the whole view area.
        /// </summary>
        private bool shoulHandleGesture(float x, float y)
        {
            return x >= sideSpace && x <= Width - sideSpace && y >= 0 && y <= Height;
        }

        /// <summary>
        /// Maps a point to a cell. For example, with width 700 and dayHeight 96, dayWidth is 100,
        /// and a tap at (250, 100) gives column 2, row 1 and pos = 7 + 2 - firstDayOffset. With an
        /// offset of 3 that is index 6, the 7th day. It returns true for any point inside the grid,
        /// even when nothing is selected.
        /// </summary>
        private bool OnDownTap(float x, float y)
        {
            // daysCount is 0 until InitMonth or OnDraw sets it, so taps before that are ignored.
            if (daysCount <= 0)
            {
                return false;
            }

            if (x >= sideSpace && x <= Width - sideSpace && y >= 0 && y <= Height)
            {
                // dayWidth is computed in OnDraw, so this mapping relies on the view having been
                // drawn at least once.
                int column = (int) Math.Floor((x - sideSpace) / dayWidth);
                int pos = ((int) Math.Floor(y / dayHeight)) * 7 + column - firstDayOffset;
                // Negative positions are leading blank cells, and positions at or past days.Count
                // are trailing blanks; only days with events can be selected.
                if (pos >= 0 && pos < days.Count && days[pos].HaveEvents)
                {
                    // The property setter redraws the highlight, and the event lets the page
                    // adapter push the selection to the other month views.
                    SelectedDate = days[pos].Date;
                    SelectedDateChanged?.Invoke(this, days[pos].Date);
                }

                return true;
            }

            return false;
        }

        public DateTimeOffset? Month => month;

        public float DayHeight => dayHeight;

        /// <summary>
        /// The swipe calendar reads this value to size its ViewPager to the visible month.
        /// </summary>
        public float IntristicViewHeight => minViewHeight;

        public Func<DateTimeOffset, Color> EventPointColor { get; set; }

        public DateTimeOffset? _selectedDate;

        /// <summary>
        /// A redraw and relayout happen only when the value actually changes; setting the property
        /// never raises SelectedDateChanged.
        /// </summary>
        public DateTimeOffset? SelectedDate
        {
            get => _selectedDate;
            set
            {
                if (_selectedDate != value)
                {
                    _selectedDate = value;
                    Invalidate();
                    RequestLayout();
                }
            }
        }


        public event EventHandler<DateTimeOffset> SelectedDateChanged;

        /// <summary>
        /// Compares calendar dates only, so the time of day is ignored.
        /// </summary>
        private bool IsDaySelected(CalendarDay calendar)
        {
            return SelectedDate.HasValue ? SelectedDate.Value.Date == calendar.Date.Date : false;
        }

        private bool IsToday(CalendarDay calendarDay)
        {
            var today = Today;
            var curDay = calendarDay?.Date.Date;

            return curDay.HasValue ? today == curDay.Value : false;
        }

        private IEnumerable<MatchCalendarEvent> events;

        /// <summary>
        /// Each assignment recomputes event flags and logos for the current days, so Events should
        /// be set after InitMonth for logos to appear.
        /// </summary>
        public IEnumerable<MatchCalendarEvent> Events
        {
            get { return events; }
            set
            {
                events = value;
                UpdateDaysEvents();
            }
        }

        /// <summary>
        /// Logo bitmaps keyed by their logo string and shared across all calendar instances;
        /// entries are added only by Glide callbacks in UpdateDaysEvents.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> teamLogos = new Dictionary<string, Bitmap>();

        private void SetColors()
        {
            // Calculate colors

            SetBackgroundColor(new Color(249, 249, 249));
            grayColor = new Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.grayD));
            accentColor = new Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.orange));

            blackColor = new Color(47, 47, 60);
            whiteColor = new Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.white));
        }

        /// <summary>
        /// A day with a logo string gets a circle outline (accent when selected, gray otherwise)
        /// with the bitmap inside; any other day gets its day number as text.
        /// </summary>
        private void DrawDay(CalendarDay day, Canvas canvas, RectF rect)
        {
            var isToday = IsToday(day);

            if (!string.IsNullOrEmpty(day.LogoBase64))
            {
                var circlePaint = new Paint();
                circlePaint.Color = IsDaySelected(day) ? accentColor : grayColor;
                circlePaint.StrokeWidth = borderWidth;

                circlePaint.SetStyle(Paint.Style.Stroke);

                canvas.DrawOval(
                    new RectF(rect.CenterX() - circleRadius, rect.CenterY() - circleRadius,
                        rect.CenterX() + circleRadius, rect.CenterY() + circleRadius),
                    circlePaint);

                // If the bitmap has not loaded yet or is recycled, only the circle is drawn; the
                // Glide callback invalidates the view later so the logo appears.
                if (!teamLogos.TryGetValue(day.LogoBase64, out var bitmap) || bitmap.IsRecycled)
                {
                    return;
                }

                // The height-to-width ratio scales the 36dp-wide destination: a 200x100 bitmap
                // gives 0.5 and an 18dp-tall rect. Taller images are clamped to 1, so the rect
                // never exceeds 36dp square.
                float ratio = (float) bitmap.Height / (float) bitmap.Width;
                if (ratio > 1f) ratio = 1f;
                var logoSize = TypedValue.ApplyDimension(ComplexUnitType.Dip, 18, Resources.DisplayMetrics);

                RectF rectLogo = new RectF(rect.CenterX() - logoSize, rect.CenterY() - logoSize * ratio,
                    rect.CenterX() + logoSize, rect.CenterY() + logoSize * ratio);

                Rect src = new Rect(0, 0, bitmap.Width, bitmap.Height);

                Paint p = new Paint();
                p.AntiAlias = true;

                var today = Today;
                var curDay = day?.Date.Date;

                // Logos for days before Today are drawn at alpha 85 of 255.
                if (today > curDay)
                {
                    p.Alpha = 85;
                }

                canvas.DrawBitmap(bitmap, src, rectLogo, p);
            }
            else
            {
                Paint textPainter = new Paint(PaintFlags.AntiAlias);
                textPainter.SetTypeface(IsDaySelected(day) ? FontHelper.Bold() : FontHelper.Regular());

                textPainter.TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 16, Resources.DisplayMetrics);
                textPainter.Color = GetTextColor(day, isToday);
                string text = day.Number.ToString();

                Rect textBounds = new Rect();
                textPainter.GetTextBounds(text, 0, text.Length, textBounds);

                // Centers the text horizontally, shifted left by one dp (Density is pixels per
                // dp); the baseline sits half the text height below the cell center.
                float textStartX = rect.Left + rect.Width() / 2 -
                                   textBounds.Width() / 2 - Resources.DisplayMetrics.Density;
                canvas.DrawText(text, textStartX, rect.CenterY() + textBounds.Height() / 2, textPainter);
            }
        }

        /// <summary>
        /// Event days are accent-colored, or white when selected; other days are black if they are
        /// today and gray otherwise.
        /// </summary>
        private Color GetTextColor(CalendarDay day, bool isToday)
        {
            if (day.HaveEvents)
            {
                return IsDaySelected(day) ? whiteColor : accentColor;
            }

            return isToday ? blackColor : grayColor;
        }

        private void CollectionChangedOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDaysEvents();
        }

        /// <summary>
        /// For each day, uses the first event on that date to set HaveEvents, the home-match flag
        /// and LogoBase64, and requests a Glide load for any new URL logo.
        /// </summary>
        private void UpdateDaysEvents()
        {
            if (days != null)
            {
                foreach (var day in days)
                {
                    var isMatchDay = IsOurTeamHomeMatchDate(day.Date);

                    day.HaveEvents = isMatchDay != null;
                    day.IsOurTeamHomeMatch = isMatchDay != null && isMatchDay.Value;

                    var logo = SetLogo(day.Date);
                    day.LogoBase64 = logo;

                    // Several views can request the same logo before any load finishes, because
                    // the cache is filled only when a load completes.
                    if (IsValidLogo(logo) && !teamLogos.Keys.Contains(logo))
                    {
                        Glide.With(Context)
                            .AsBitmap()
                            .Load(logo)
                            .Into(new GlideBitmapTarget(bitmap =>
                            {
                                // Adding or overwriting keeps a duplicate completion for the same
                                // key from throwing.
                                if (!teamLogos.ContainsKey(logo))
                                    teamLogos.Add(logo, bitmap);
                                else
                                    teamLogos[logo] = bitmap;
                                Invalidate();
                            }));
                    }
                }

                // Redraws at once with the new flags, even before any logo has arrived.
                Invalidate();
            }
        }

        /// <summary>
        /// Only absolute URIs are fetched; other non-empty strings still draw the circle but never
        /// find a cached bitmap.
        /// </summary>
        private bool IsValidLogo(string logo)
        {
            Uri uri;
            return !logo.IsNullOrEmtpy() && Uri.TryCreate(logo, UriKind.Absolute, out uri);
        }

        /// <summary>
        /// Returns null when no event falls on the date, otherwise the first matching event's
        /// home-match flag.
        /// </summary>
        private bool? IsOurTeamHomeMatchDate(DateTimeOffset? date)
        {
            bool? isOurTeamHome = null;

            if (date != null)
            {
                isOurTeamHome = Events?.FirstOrDefault(t => t.Date.Date == date.Value.Date)?.IsOurTeamHomeMatch;
            }

            return isOurTeamHome;
        }

        /// <summary>
        /// Picks the opponent's logo: the road team when ours is at home, otherwise the home team.
        /// The explicit cast requires MatchItem to be a ComingMatchItemVm or null. Returns empty
        /// when there is no event, though the null-conditional chain can also yield null.
        /// </summary>
        private string SetLogo(DateTimeOffset? date)
        {
            if (date != null)
            {
                var matchEvent = Events?.FirstOrDefault(t => t.Date.Date == date.Value.Date);
                if (matchEvent != null)
                {
                    return (matchEvent.IsOurTeamHomeMatch) ?
                        ((ComingMatchItemVm)matchEvent.MatchItem)?.OnTheRoadTeam?.LogoBase64 : ((ComingMatchItemVm)matchEvent.MatchItem)?.HomeTeam?.LogoBase64;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Width is always taken as given. Height is exact when required, capped at minViewHeight
        /// under AtMost, and minViewHeight when unspecified.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasureSpecMode widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            int widthSize = MeasureSpec.GetSize(widthMeasureSpec);

            MeasureSpecMode heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            int heightSize = MeasureSpec.GetSize(heightMeasureSpec);

            int width;
            if (widthMode == MeasureSpecMode.Exactly)
            {
                width = widthSize;
            }
            else if (widthMode == MeasureSpecMode.AtMost)
            {
                width = widthSize;
            }
            else
            {
                width = widthSize;
            }

            int height;
            if (heightMode == MeasureSpecMode.Exactly)
            {
                height = heightSize;
            }
            else if (heightMode == MeasureSpecMode.AtMost)
            {
                height = Math.Min((int) minViewHeight, heightSize);
            }
            else
            {
                height = (int) minViewHeight;
            }

            SetMeasuredDimension(width, height);
        }

        /// <summary>
        /// Number of blank cells before day 1: 0 when the month starts on Monday, 6 when it starts
        /// on Sunday.
        /// </summary>
        private int firstDayOffset;
        private float sideSpace;
        private float dayWidth;
        private int daysCount;
        private float dayHeight;

        /// <summary>
        /// Cells are laid out row by row. For example, with an offset of 3 and 31 days, row 0
        /// starts at day 1 in column 3, and drawing stops after day 31 in row 4.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            int width = MeasuredWidth;
            sideSpace = 0;
            dayWidth = (width - sideSpace * 2) / 7;
            daysCount = days.Count;

            for (int row = 0; row < rowsCount; row++)
            {
                var top = row * dayHeight;
                // Stops once a row would begin after the last day.
                if (row * 7 >= daysCount + firstDayOffset)
                {
                    break;
                }

                for (int column = 0; column < 7; column++)
                {
                    var left = sideSpace + dayWidth * column;
                    var pos = row * 7 + column - firstDayOffset;
                    if (pos >= 0)
                    {
                        if (pos >= daysCount)
                        {
                            break;
                        }

                        DrawDay(days[pos], canvas, new RectF(left, top, left + dayWidth, top + dayHeight));
                    }
                }
            }
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
        }

        /// <summary>
        /// Down must be consumed so that the matching Up is delivered to this view; selection
        /// happens on Up.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (shoulHandleGesture(e.GetX(), e.GetY()))
            {
                if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up)
                {
                    if (e.Action == MotionEventActions.Up)
                    {
                        OnDownTap(e.GetX(), e.GetY());
                    }

                    return true;
                }

                return false;
            }

            return false;
        }

        private int rowsCount;

        /// <summary>
        /// Example: a month whose first day is Thursday (DayOfWeek 4) gives (4+6)%7 = 3 leading
        /// blanks; with 31 days that is ceil(34/7) = 5 rows. A Sunday start (0) gives 6 blanks.
        /// </summary>
        public void InitMonth(DateTimeOffset date)
        {
            month = date;
            var calendar = new GregorianCalendar(GregorianCalendarTypes.Localized);

            days = new List<CalendarDay>();
            daysCount = calendar.GetDaysInMonth(date.Year, date.Month);
            firstDayOffset = ((int) calendar.GetDayOfWeek(new DateTime(date.Year, date.Month, 1)) + 6) % 7;

            for (int day = 0; day < daysCount; day++)
            {
                var calendarDay = new DateTimeOffset(new DateTime(date.Year, date.Month, day + 1));

                // When Events is not set yet, every day gets HaveEvents false; logos are only
                // filled in by a later Events assignment.
                var isOurTeamHomeMatch = IsOurTeamHomeMatchDate(calendarDay);

                var item = new CalendarDay
                {
                    Number = day + 1,
                    Date = calendarDay,
                    HaveEvents = isOurTeamHomeMatch != null,
                    IsOurTeamHomeMatch = isOurTeamHomeMatch != null && isOurTeamHomeMatch.Value,
                };
                days.Add(item);
            }

            rowsCount = (int) Math.Ceiling((daysCount + firstDayOffset) / 7f);
            // Height shrinks or grows to the real row count, and RequestLayout makes OnMeasure
            // pick it up.
            minViewHeight = dayHeight * rowsCount;
            RequestLayout();
        }
    }
}
