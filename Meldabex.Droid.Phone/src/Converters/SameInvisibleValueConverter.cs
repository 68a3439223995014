/*
 * Hides the view when the value equals the parameter ignoring case, using lowercasing in the
 * current culture, and shows it otherwise. "Abc" against "aBC" gives Gone, and so does null
 * against null.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class SameInvisibleValueConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            var param = parameter as string;
            if (!string.Equals(value?.ToLower(), param?.ToLower()))
            {
                return ViewStates.Visible;
            }

            return ViewStates.Gone;
        }
    }
}
