/*
 * Returns white for any tour style other than Default, and for Default returns the color parsed
 * from the string parameter.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Converters
{
    public class TourStyleTextColorValueConverter : MvxValueConverter<TourStyle, Color>
    {
        protected override Color Convert(TourStyle value, Type targetType, object parameter, CultureInfo culture)
        {
            var whiteColor = Color.White;
            var defaultColor = parameter as string;
            // For Default the parameter must be a color string that Color.ParseColor accepts, such
            // as "#111111". Other styles ignore the parameter.
            return value == TourStyle.Default ? Color.ParseColor(defaultColor) : whiteColor;
        }
    }
}
