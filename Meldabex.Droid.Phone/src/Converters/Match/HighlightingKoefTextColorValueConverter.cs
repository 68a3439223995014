/*
 * Maps a boolean to a color: false parses #FF6A13 and true parses #111111. This is the same pair
 * the label text color converter chooses between, and it is parsed again on every call.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters.Match
{
    public class HighlightingKoefTextColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return Color.ParseColor("#FF6A13");
            }

            return Color.ParseColor("#111111");
        }
    }
}
