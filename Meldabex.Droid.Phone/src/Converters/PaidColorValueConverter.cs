/*
 * Paid-state color: false gives red (200,2,27) and true gives green (65,177,5).
 */
using System;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class PaidColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == false)
            {
                return new Color(200, 2, 27);
            }

            return new Color(65, 177, 5);
        }
    }
}
