/*
 * Returns RGB 0, 158, 225 for true and RGB 109, 109, 118 for false. Each color is built anew on
 * every call with full opacity.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters.Tables
{
    public class AccentTextColorValueConverter : MvxValueConverter<bool, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return new Android.Graphics.Color(109, 109, 118);
            }

            return new Android.Graphics.Color(0, 158, 225);
        }
    }
}
