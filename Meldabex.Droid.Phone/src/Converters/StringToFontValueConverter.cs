/*
 * Turns a font name into a Typeface by calling FontHelper.GetTypeface on every binding update.
 * Handling of unknown names is left to that helper.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;
using Meldabex.Core.ViewModels.Cabinet.Profile;
using Meldabex.Droid.Phone.Helpers;

namespace Meldabex.Droid.Phone.Converters
{
    public class StringToFontValueConverter : MvxValueConverter<string, Typeface>
    {
        protected override Typeface Convert(string fontName, Type targetType, object parameter, CultureInfo culture)
        {
            return FontHelper.GetTypeface(fontName);
        }
    }
}
