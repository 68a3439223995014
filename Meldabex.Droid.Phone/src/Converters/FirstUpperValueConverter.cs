/*
 * Returns the bound string passed through the ToFirstUpper extension, with no other handling of
 * the value or the parameter.
 */
using System;
using MvvmCross.Converters;
using Meldabex.Droid.Phone.Base.Extentions;

namespace Meldabex.Droid.Phone.Converters
{
    public class FirstUpperValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToFirstUpper();
        }
    }
}
