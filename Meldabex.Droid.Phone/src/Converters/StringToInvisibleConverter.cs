/*
 * Shows the view for a non-empty string and makes it Invisible otherwise. Unlike Gone, an empty or
 * null value still keeps the view's layout space.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class StringToInvisibleConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return ViewStates.Visible;
            }

            return ViewStates.Invisible;
        }
    }
}
