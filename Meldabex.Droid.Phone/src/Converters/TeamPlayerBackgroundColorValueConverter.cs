/*
 * Picks one of four opaque colors from two flags. The parameter selects the pair: true gives 70,
 * 73, 84 and 67, 70, 81, while false gives 255, 255, 255 and 247, 247, 247. A true value then
 * picks the second color of that pair.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class TeamPlayerBackgroundColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            var falseColor = new Color(70, 73, 84);
            var falseDarkColor = new Color(67, 70, 81);

            var trueColor = new Color(255, 255, 255);
            var trueDarkColor = new Color(247, 247, 247);

            // The parameter must be a boxed bool; a null or any other type makes this cast throw.
            if ((bool) parameter)
            {
                return !value ? falseColor : falseDarkColor;
            }

            return !value ? trueColor : trueDarkColor;
        }
    }
}
