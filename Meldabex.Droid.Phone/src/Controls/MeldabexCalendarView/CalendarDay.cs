using System;

namespace Meldabex.Droid.Phone.Controls.MeldabexCalendarView
{
    /// <summary>
    /// One day cell of MeldabexCalendarView: its number in the month, its date, and what the
    /// month's match events say about it (a match, at home, the opponent's logo).
    /// </summary>
    public class CalendarDay
    {
        public int Number { get; set; }

        public DateTimeOffset Date { get; set; }

        public bool HaveEvents { get; set; }

        public bool IsOurTeamHomeMatch { get; set; }

        public string LogoBase64 { get; set; }
    }
}
