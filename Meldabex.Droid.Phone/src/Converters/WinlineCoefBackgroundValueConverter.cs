/*
 * Picks between the backgrount_tag and tag_black drawables by the flag, with true giving the
 * first. The drawable is loaded from the application context on each call.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class WinlineCoefBackgroundValueConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // A true bool parameter swaps the choice, so a true value then gives tag_black. Any
            // other parameter leaves the choice as it is.
            if (parameter is bool b && b)
            {
                value = !value;
            }

            var drawable = value
                ? Resource.Drawable.backgrount_tag
                : Resource.Drawable.tag_black;

            return ContextCompat.GetDrawable(Application.Context, drawable);
        }
    }
}
