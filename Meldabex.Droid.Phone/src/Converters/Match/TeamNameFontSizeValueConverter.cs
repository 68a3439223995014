/*
 * Picks a font size from the combined length of two team-name strings and the screen width, then
 * converts that size from sp to pixels.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters.Match
{
    public class TeamNameFontSizeValueConverter : MvxValueConverter<string, int>
    {
        /// <summary>
        /// It is compared against DisplayMetrics.WidthPixels, so it is a raw pixel width and not
        /// dp.
        /// </summary>
        private const int RestrictionWidth = 375;
        protected override int Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a string parameter the method returns 18 as it stands, with no sp-to-pixel
            // conversion.
            if (parameter is string teamName)
            {
                var fontSize = GetMinFontSize(value, teamName);

                return (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Sp, fontSize, 
                    Application.Context.Resources.DisplayMetrics);
            }

            return 18;
        }

        /// <summary>
        /// Example: lengths 12 and 10 add up to 22, which is over 20, so a 1080-pixel-wide screen
        /// gets 20 and a 320-pixel one gets 18. A sum of exactly 20 gets 22. A null string counts
        /// as length 0.
        /// </summary>
        private int GetMinFontSize(string field1, string field2)
        {
            var dimension = Application.Context.Resources.DisplayMetrics.WidthPixels;
            if ((field1?.Length ?? 0) + (field2?.Length ?? 0) > 20)
            {
                if (dimension >= RestrictionWidth)
                {
                    return 20;
                }

                return 18;
            }

            return 22;
        }
    }
}
