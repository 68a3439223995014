/*
 * Returns #111111 when the home-match flag and the bool parameter agree, and #FF6A13 when they
 * differ. For example, a home match with isLeft false gives #FF6A13.
 */
using System;
using System.Globalization;
using Android.Graphics.Drawables;
using MvvmCross.Converters;
using MvvmCross.UI;
using Color = Android.Graphics.Color;

namespace Meldabex.Droid.Phone.Converters
{
    public class WinlineKoefLabelTextColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool isOurTeamHomeMatch, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed bool, or this cast throws.
            var isLeft = (bool)(parameter);

            return isOurTeamHomeMatch
                       ? isLeft ? Color.ParseColor("#111111") : Color.ParseColor("#FF6A13")
                       : isLeft ? Color.ParseColor("#FF6A13") : Color.ParseColor("#111111");
        }
    }
}
