/*
 * Negates a bool in both directions, so a two-way binding writes back the opposite of what it
 * shows.
 */
using System;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class InvertedBoolValueConverter : MvxValueConverter<bool, bool>
    {
        protected override bool Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !value;
        }

        protected override bool ConvertBack(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !value;
        }
    }
}
