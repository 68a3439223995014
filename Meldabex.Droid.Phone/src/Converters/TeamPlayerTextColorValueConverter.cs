/*
 * Returns RGB 3, 168, 229 when the value is true and RGB 159, 89, 153 when it is false, creating a
 * new opaque Color on every conversion.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class TeamPlayerTextColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return new Color(159, 89, 153);
            }

            return new Color(3, 168, 229);
        }
    }
}
