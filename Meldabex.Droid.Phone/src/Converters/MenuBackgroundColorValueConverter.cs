/*
 * Menu background color: false gives white (255,255,255) and true gives blue (5,80,165).
 */
using System;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class MenuBackgroundColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == false)
            {
                return new Color(255, 255, 255);
            }

            return new Color(5, 80, 165);
        }
    }
}
