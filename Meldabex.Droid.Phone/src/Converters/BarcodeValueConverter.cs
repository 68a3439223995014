/*
 * String-to-Bitmap binding converter whose Convert returns null for every input, so the bound
 * target receives no bitmap.
 */
using System;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class BarcodeValueConverter : MvxValueConverter<string, Bitmap>
    {
        protected override Bitmap Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
