/*
 * Parses the bound string as a size in sp and converts it to pixels with the app's display
 * metrics, truncating to int. int.Parse throws on null or non-numeric text.
 */
using System;
using Android.OS;
using Android.Util;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class FontSizeValueConverter : MvxValueConverter<string, int>
    {
        protected override int Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Sp,
                                           int.Parse(value),
                                           Android.App.Application.Context.Resources.DisplayMetrics);
        }
    }
}
