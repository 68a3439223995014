/*
 * Rating color: false gives red (255,95,97) and true gives green (62,186,131).
 */
using System;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class RatingColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == false)
            {
                return new Color(255, 95, 97);
            }

            return new Color(62, 186, 131);
        }
    }
}
