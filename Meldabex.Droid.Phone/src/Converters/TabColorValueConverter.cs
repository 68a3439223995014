/*
 * Colors a tab by its selected flag: false gives RGB 179, 182, 206 and true gives RGB 0, 160, 226.
 * Both are fully opaque through the three-argument Color constructor.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class TabColorValueConverter : MvxValueConverter<bool, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return new Android.Graphics.Color(179, 182, 206);
            }

            return new Android.Graphics.Color(0, 160, 226);
        }
    }
}
