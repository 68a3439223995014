/*
 * Returns 4 for a non-empty score string and 0 for an empty string or for a single en dash. For
 * example, "2" gives 4 and "–" gives 0.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.Core;

namespace Meldabex.Droid.Phone.Converters.Match
{
    public class ScorePaddingValueConverter: MvxValueConverter<string, int>
    {
        protected override int Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.IsNullOrEmtpy())
            {
                return 0;
            }

            return value != "–" ? 4 : 0;
        }
    }
}
