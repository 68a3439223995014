/*
 * Notification background: false gives light blue (244,249,255) and true gives white.
 */
using System;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class NotificationsBackgroundValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == false)
            {
                return new Color(244, 249, 255);
            }

            return new Color(255, 255, 255);
        }
    }
}
