/*
 * Chooses a color resource id by the paid flag, 2131034908 for true and 2131034951 for false. It
 * resolves the id with ContextCompat.GetColor against the application context, so that context's
 * theme applies.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using AndroidX.Core.Content;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class TicketPaidColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            var color = value ? 2131034908 : 2131034951;
            return new Color(ContextCompat.GetColor(Application.Context, color));
        }
    }
}
