/*
 * The view is visible only when the tour style is TourStyle.Supercup. Any other style collapses
 * it, in the same way as the other single-style logo converters.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Converters.Tables
{
    public class SupercubokLogoValueConverter : MvxBaseVisibilityValueConverter<TourStyle>
    {
        protected override MvxVisibility Convert(TourStyle value, object parameter, CultureInfo culture)
        {
            if (value == TourStyle.Supercup)
            {
                return MvxVisibility.Visible;
            }

            return MvxVisibility.Collapsed;
        }
    }
}
