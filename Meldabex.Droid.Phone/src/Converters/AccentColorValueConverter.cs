/*
 * Maps a bool to an accent color. A parameter of boxed true forces white; otherwise false gives
 * dark grey (44,44,44) and true gives blue (0,158,225).
 */
using System;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class AccentColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is true)
            {
                return new Color(255, 255, 255);
            }

            if (value == false)
            {
                return new Color(44, 44, 44);
            }

            return new Color(0, 158, 225);
        }
    }
}
