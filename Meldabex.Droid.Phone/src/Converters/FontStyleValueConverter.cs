/*
 * Parses the bound string as a FontStyle member name, case-sensitively. Any string that does not
 * parse yields Normal.
 */
using System;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class FontStyleValueConverter : MvxValueConverter<string, FontStyle>
    {
        protected override FontStyle Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Enum.TryParse(value, out FontStyle type) ? type : FontStyle.Normal;
        }
    }
}
