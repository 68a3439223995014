/*
 * Wraps one color in a ColorStateList so that every view state uses it: black for
 * TourStyle.Default and white for any other style.
 */
using System;
using System.Globalization;
using Android.Content.Res;
using Android.Graphics;
using MvvmCross.Converters;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Converters
{
    public class TourStyleImageColorValueConverter : MvxValueConverter<TourStyle, ColorStateList>
    {
        protected override ColorStateList Convert(TourStyle value, Type targetType, object parameter, CultureInfo culture)
        {
            var blackColor = Color.Black;
            var whiteColor = Color.White;

            return value == TourStyle.Default ? ColorStateList.ValueOf(blackColor) : ColorStateList.ValueOf(whiteColor);
        }
    }
}
