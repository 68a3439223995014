using System.Globalization;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.Matches;

namespace System
{
    public static class StringExtentionsMethods
    {
        public static bool IsNullOrEmtpy(this string self) => string.IsNullOrEmpty(self);

        /// <summary>
        /// Only checks that "@" and "." appear somewhere. Null input throws.
        /// </summary>
        public static bool IsMail(this string self) => self.Contains("@") && self.Contains(".");

        /// <summary>
        /// "news" becomes "News"; the rest of the string is left as it is. Null and "" come back
        /// unchanged.
        /// </summary>
        public static string ToFirstCharUppercase(this string self)
        {
            if (string.IsNullOrEmpty(self))
                return self;

            return char.ToUpper(self[0]) + self.Substring(1);
        }

        /// <summary>
        /// Picks the word form for a count by the Russian rule: one for 1, 21, 31...; two for 2-4,
        /// 22-24...; five for 0, 5-20, 25-30... (11-14 always take five).
        /// </summary>
        public static string StringPostfixCase(this int count, string one, string two, string five)
        {
            var n = Math.Abs(count) % 100;

            if (n >= 11 && n <= 14)
                return five;

            switch (n % 10)
            {
                case 1:
                    return one;
                case 2:
                case 3:
                case 4:
                    return two;
                default:
                    return five;
            }
        }

        /// <summary>
        /// 950 stays "950", 1250 becomes "1.3K", 2500000 becomes "2.5M".
        /// </summary>
        public static string ToAbbreviation(this int value)
        {
            var abs = Math.Abs((long)value);

            if (abs >= 1000000)
                return (value / 1000000d).ToString("0.#", CultureInfo.InvariantCulture) + "M";

            if (abs >= 1000)
                return (value / 1000d).ToString("0.#", CultureInfo.InvariantCulture) + "K";

            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "Today" or "Yesterday" for the last two days, else the day and month, with the year
        /// only when it is not the current one; withTime adds ", HH:mm". Shown in local time.
        /// </summary>
        public static string ToPrettyDateString(this DateTimeOffset date, bool withTime = true)
        {
            var local = date.ToLocalTime();
            var culture = Meldabex.Core.AppSettings.SettingsCulture;
            var today = DateTime.Now.Date;

            string day;
            if (local.Date == today)
                day = GlobalResources.Today;
            else if (local.Date == today.AddDays(-1))
                day = GlobalResources.Yesterday;
            else if (local.Year == today.Year)
                day = local.ToString("dd MMM", culture.DateTimeFormat);
            else
                day = local.ToString("dd MMM yyyy", culture.DateTimeFormat);

            return withTime ? day + ", " + local.ToString("HH:mm") : day;
        }

        public static string ToPrettyDateAndTimeString(this DateTimeOffset date) => date.ToPrettyDateString(true);

        /// <summary>
        /// For a finished match: "Finished" on the day of the match, "Yesterday" the day after,
        /// else the day and month in the app culture, as the closest-match card shows it.
        /// </summary>
        public static string ToPrettyEndMatchDateString(this DateTimeOffset date)
        {
            if (date.Date == DateTime.Now.Date)
                return MatchesResources.Finished;

            if (date.Date == DateTime.Now.Date.AddDays(-1))
                return MatchesResources.Yesterday;

            return date.ToString("M", Meldabex.Core.AppSettings.SettingsCulture.DateTimeFormat);
        }
    }
}
