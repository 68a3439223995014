/*
 * Returns the one character at the index parsed from the string parameter, as a string; for
 * example, "abc" with "1" gives "b". If the value is empty, the parameter does not parse, or the
 * index is not below the length, the value is returned unchanged.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class StringCharValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.IsNullOrEmpty() && int.TryParse(parameter as string, out var index) && index < value.Length)
            {
                return value.Substring(index, 1);
            }

            return value;
        }
    }
}
